namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for HumNotify
    /// </summary>
    public delegate void _DNetViewXEvents_HumNotifyEventHandler(object sender, _DNetViewXEvents_HumNotifyEvent e);
}
