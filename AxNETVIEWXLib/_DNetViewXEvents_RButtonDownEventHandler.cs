namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for RButtonDown
    /// </summary>
    public delegate void _DNetViewXEvents_RButtonDownEventHandler(object sender, _DNetViewXEvents_RButtonDownEvent e);
}
