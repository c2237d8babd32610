namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for TempNotify
    /// </summary>
    public delegate void _DNetViewXEvents_TempNotifyEventHandler(object sender, _DNetViewXEvents_TempNotifyEvent e);
}
