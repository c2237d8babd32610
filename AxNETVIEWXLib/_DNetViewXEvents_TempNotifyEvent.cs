namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for TempNotify
    /// </summary>
    public class _DNetViewXEvents_TempNotifyEvent
    {
        /// <summary>
        /// The reading stays text, so callers must parse it themselves.
        /// </summary>
        public string temp;

        public _DNetViewXEvents_TempNotifyEvent(string temp)
        {
            this.temp = temp;
        }

    }
}
