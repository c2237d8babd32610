namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for JPEGEvent
    /// </summary>
    public class _DNetViewXEvents_JPEGEventEvent
    {
        /// <summary>
        /// The status is kept as a raw int and is not checked.
        /// </summary>
        public int status;

        public _DNetViewXEvents_JPEGEventEvent(int status)
        {
            this.status = status;
        }

    }
}
