namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for DiskStatus
    /// </summary>
    public delegate void _DNetViewXEvents_DiskStatusEventHandler(object sender, _DNetViewXEvents_DiskStatusEvent e);
}
