namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for SerialReceiveString
    /// </summary>
    public delegate void _DNetViewXEvents_SerialReceiveStringEventHandler(object sender, _DNetViewXEvents_SerialReceiveStringEvent e);
}
