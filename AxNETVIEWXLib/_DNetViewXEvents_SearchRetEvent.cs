/*
 * Holds one SearchRet result: url, date, time and filename as strings plus an int length, all
 * copied as given.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for SearchRet
    /// </summary>
    public class _DNetViewXEvents_SearchRetEvent
    {
        public string url;
        public string date;
        public string time;
        public int length;
        public string filename;

        /// <summary>
        /// Four of the five parameters are strings, so order mistakes compile; date and time stay
        /// separate unparsed text.
        /// </summary>
        public _DNetViewXEvents_SearchRetEvent(string url, string date, string time, int length, string filename)
        {
            this.url = url;
            this.date = date;
            this.time = time;
            this.length = length;
            this.filename = filename;
        }

    }
}
