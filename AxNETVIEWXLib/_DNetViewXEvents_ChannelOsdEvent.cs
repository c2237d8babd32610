/*
 * Holds the on-screen display layout for a ChannelOsd event: a time entry and a bitrate entry,
 * each an index with x and y, plus two titles, each a string with x and y.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ChannelOsd
    /// </summary>
    public class _DNetViewXEvents_ChannelOsdEvent
    {
        public short timeindex;
        public short timex;
        public short timey;
        public short bitrateindex;
        public short bitratex;
        public short bitratey;
        public string title1str;
        public short title1x;
        public short title1y;
        public string title2str;
        public short title2x;
        public short title2y;

        /// <summary>
        /// Twelve positional parameters of mixed short and string types are copied unchanged, with
        /// no range or null checks, so a null title string reaches the handler as null.
        /// </summary>
        public _DNetViewXEvents_ChannelOsdEvent(short timeindex, short timex, short timey, short bitrateindex, short bitratex, short bitratey, string title1str, short title1x, short title1y, string title2str, short title2x, short title2y)
        {
            this.timeindex = timeindex;
            this.timex = timex;
            this.timey = timey;
            this.bitrateindex = bitrateindex;
            this.bitratex = bitratex;
            this.bitratey = bitratey;
            this.title1str = title1str;
            this.title1x = title1x;
            this.title1y = title1y;
            this.title2str = title2str;
            this.title2x = title2x;
            this.title2y = title2y;
        }

    }
}
