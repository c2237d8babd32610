namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for SwitchScreenName
    /// </summary>
    public delegate void _DNetViewXEvents_SwitchScreenNameEventHandler(object sender, _DNetViewXEvents_SwitchScreenNameEvent e);
}
