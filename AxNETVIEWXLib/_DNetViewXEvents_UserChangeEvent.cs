namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for UserChange
    /// </summary>
    public class _DNetViewXEvents_UserChangeEvent
    {
        /// <summary>
        /// Public and writable, so any handler may change it before later handlers read it.
        /// </summary>
        public int usernum;

        public _DNetViewXEvents_UserChangeEvent(int usernum)
        {
            this.usernum = usernum;
        }

    }
}
