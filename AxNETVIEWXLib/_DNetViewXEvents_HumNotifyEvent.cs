namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for HumNotify
    /// </summary>
    public class _DNetViewXEvents_HumNotifyEvent
    {
        /// <summary>
        /// Kept as text; no number parsing happens here.
        /// </summary>
        public string hum;

        public _DNetViewXEvents_HumNotifyEvent(string hum)
        {
            this.hum = hum;
        }

    }
}
