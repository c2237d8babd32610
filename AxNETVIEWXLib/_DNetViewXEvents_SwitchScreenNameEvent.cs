/*
 * Carries nine separate name strings for a SwitchScreenName event rather than a collection, so
 * code that reads them must address each field by name.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for SwitchScreenName
    /// </summary>
    public class _DNetViewXEvents_SwitchScreenNameEvent
    {
        public string name1;
        public string name2;
        public string name3;
        public string name4;
        public string name5;
        public string name6;
        public string name7;
        public string name8;
        public string name9;

        /// <summary>
        /// The nine string parameters map positionally to name1 through name9; a misordered call
        /// still compiles and silently swaps names.
        /// </summary>
        public _DNetViewXEvents_SwitchScreenNameEvent(string name1, string name2, string name3, string name4, string name5, string name6, string name7, string name8, string name9)
        {
            this.name1 = name1;
            this.name2 = name2;
            this.name3 = name3;
            this.name4 = name4;
            this.name5 = name5;
            this.name6 = name6;
            this.name7 = name7;
            this.name8 = name8;
            this.name9 = name9;
        }

    }
}
