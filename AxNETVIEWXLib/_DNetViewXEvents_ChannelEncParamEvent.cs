/*
 * Carries eight 16-bit encoding settings for a ChannelEncParam event, each copied straight from
 * the matching constructor argument.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ChannelEncParam
    /// </summary>
    public class _DNetViewXEvents_ChannelEncParamEvent
    {
        public short encodetype;
        public short bitratetype;
        public short maxbitrate;
        public short maxqueue;
        public short minqueue;
        public short framerate;
        public short streamtype;
        public short iinterval;

        /// <summary>
        /// All eight parameters are short, so callers that swap two of them still compile; keep
        /// argument order aligned with the field order, and note each value must fit in -32768 to
        /// 32767.
        /// </summary>
        public _DNetViewXEvents_ChannelEncParamEvent(short encodetype, short bitratetype, short maxbitrate, short maxqueue, short minqueue, short framerate, short streamtype, short iinterval)
        {
            this.encodetype = encodetype;
            this.bitratetype = bitratetype;
            this.maxbitrate = maxbitrate;
            this.maxqueue = maxqueue;
            this.minqueue = minqueue;
            this.framerate = framerate;
            this.streamtype = streamtype;
            this.iinterval = iinterval;
        }

    }
}
