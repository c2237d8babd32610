namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ExOutPutStatus
    /// </summary>
    public class _DNetViewXEvents_ExOutPutStatusEvent
    {
        /// <summary>
        /// Stored unchanged; any int is accepted, including negative values.
        /// </summary>
        public int status;

        public _DNetViewXEvents_ExOutPutStatusEvent(int status)
        {
            this.status = status;
        }

    }
}
