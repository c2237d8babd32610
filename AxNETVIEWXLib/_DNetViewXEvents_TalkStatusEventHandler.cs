namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for TalkStatus
    /// </summary>
    public delegate void _DNetViewXEvents_TalkStatusEventHandler(object sender, _DNetViewXEvents_TalkStatusEvent e);
}
