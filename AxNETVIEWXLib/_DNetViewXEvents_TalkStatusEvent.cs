namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for TalkStatus
    /// </summary>
    public class _DNetViewXEvents_TalkStatusEvent
    {
        /// <summary>
        /// Raw code from the control; no range check is made here.
        /// </summary>
        public int status;

        public _DNetViewXEvents_TalkStatusEvent(int status)
        {
            this.status = status;
        }

    }
}
