namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ClientRecordStatus
    /// </summary>
    public delegate void _DNetViewXEvents_ClientRecordStatusEventHandler(object sender, _DNetViewXEvents_ClientRecordStatusEvent e);
}
