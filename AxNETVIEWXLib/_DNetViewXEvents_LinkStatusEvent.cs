namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for LinkStatus
    /// </summary>
    public class _DNetViewXEvents_LinkStatusEvent
    {
        /// <summary>
        /// Stored as given; no mapping to named states happens here.
        /// </summary>
        public int status;

        public _DNetViewXEvents_LinkStatusEvent(int status)
        {
            this.status = status;
        }

    }
}
