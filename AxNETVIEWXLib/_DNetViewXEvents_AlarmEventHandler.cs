namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for Alarm
    /// </summary>
    public delegate void _DNetViewXEvents_AlarmEventHandler(object sender, _DNetViewXEvents_AlarmEvent e);
}
