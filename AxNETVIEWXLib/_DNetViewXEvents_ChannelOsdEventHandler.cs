namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ChannelOsd
    /// </summary>
    public delegate void _DNetViewXEvents_ChannelOsdEventHandler(object sender, _DNetViewXEvents_ChannelOsdEvent e);
}
