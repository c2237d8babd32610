namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for RecordFileNotify
    /// </summary>
    public delegate void _DNetViewXEvents_RecordFileNotifyEventHandler(object sender, _DNetViewXEvents_RecordFileNotifyEvent e);
}
