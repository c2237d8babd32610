namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ServerRecordStatus
    /// </summary>
    public delegate void _DNetViewXEvents_ServerRecordStatusEventHandler(object sender, _DNetViewXEvents_ServerRecordStatusEvent e);
}
