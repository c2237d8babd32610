namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for JPEGData
    /// </summary>
    public delegate void _DNetViewXEvents_JPEGDataEventHandler(object sender, _DNetViewXEvents_JPEGDataEvent e);
}
