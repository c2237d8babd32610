/*
 * Holds four 16-bit video input values for a ViParam event: bri, con, sat and hue, copied in that
 * order.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ViParam
    /// </summary>
    public class _DNetViewXEvents_ViParamEvent
    {
        public short bri;
        public short con;
        public short sat;
        public short hue;

        /// <summary>
        /// All four parameters share one type, so argument order alone decides which field each
        /// value lands in.
        /// </summary>
        public _DNetViewXEvents_ViParamEvent(short bri, short con, short sat, short hue)
        {
            this.bri = bri;
            this.con = con;
            this.sat = sat;
            this.hue = hue;
        }

    }
}
