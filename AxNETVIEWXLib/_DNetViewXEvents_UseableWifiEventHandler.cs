namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for UseableWifi
    /// </summary>
    public delegate void _DNetViewXEvents_UseableWifiEventHandler(object sender, _DNetViewXEvents_UseableWifiEvent e);
}
