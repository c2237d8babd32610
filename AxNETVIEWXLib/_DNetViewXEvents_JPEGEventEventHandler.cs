namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for JPEGEvent
    /// </summary>
    public delegate void _DNetViewXEvents_JPEGEventEventHandler(object sender, _DNetViewXEvents_JPEGEventEvent e);
}
