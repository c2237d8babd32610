namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ConnectIPAddr
    /// </summary>
    public class _DNetViewXEvents_ConnectIPAddrEvent
    {
        public string ip;

        /// <summary>
        /// Kept as a string; it is never parsed or validated here.
        /// </summary>
        public _DNetViewXEvents_ConnectIPAddrEvent(string ip)
        {
            this.ip = ip;
        }

    }
}
