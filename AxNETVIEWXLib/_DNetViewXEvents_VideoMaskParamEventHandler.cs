namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for VideoMaskParam
    /// </summary>
    public delegate void _DNetViewXEvents_VideoMaskParamEventHandler(object sender, _DNetViewXEvents_VideoMaskParamEvent e);
}
