namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ChannelEncParam
    /// </summary>
    public delegate void _DNetViewXEvents_ChannelEncParamEventHandler(object sender, _DNetViewXEvents_ChannelEncParamEvent e);
}
