namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for LinkStatus
    /// </summary>
    public delegate void _DNetViewXEvents_LinkStatusEventHandler(object sender, _DNetViewXEvents_LinkStatusEvent e);
}
