namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ServerRecordStatus
    /// </summary>
    public class _DNetViewXEvents_ServerRecordStatusEvent
    {
        /// <summary>
        /// Any int is accepted and stored unchanged; no check is made here.
        /// </summary>
        public int status;

        public _DNetViewXEvents_ServerRecordStatusEvent(int status)
        {
            this.status = status;
        }

    }
}
