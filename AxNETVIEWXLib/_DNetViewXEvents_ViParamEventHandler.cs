namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ViParam
    /// </summary>
    public delegate void _DNetViewXEvents_ViParamEventHandler(object sender, _DNetViewXEvents_ViParamEvent e);
}
