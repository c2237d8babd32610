namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ClientRecordStatus
    /// </summary>
    public class _DNetViewXEvents_ClientRecordStatusEvent
    {
        /// <summary>
        /// Stored as given; the constructor performs no validation.
        /// </summary>
        public int status;

        public _DNetViewXEvents_ClientRecordStatusEvent(int status)
        {
            this.status = status;
        }

    }
}
