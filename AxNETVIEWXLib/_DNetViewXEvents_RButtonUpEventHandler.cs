namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for RButtonUp
    /// </summary>
    public delegate void _DNetViewXEvents_RButtonUpEventHandler(object sender, _DNetViewXEvents_RButtonUpEvent e);
}
