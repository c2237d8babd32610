namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ConnectIPAddr
    /// </summary>
    public delegate void _DNetViewXEvents_ConnectIPAddrEventHandler(object sender, _DNetViewXEvents_ConnectIPAddrEvent e);
}
