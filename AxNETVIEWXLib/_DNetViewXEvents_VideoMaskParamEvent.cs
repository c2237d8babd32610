/*
 * Carries a VideoMaskParam event as an int bmask and a short areas count, stored exactly as
 * passed.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for VideoMaskParam
    /// </summary>
    public class _DNetViewXEvents_VideoMaskParamEvent
    {
        public int bmask;
        public short areas;

        public _DNetViewXEvents_VideoMaskParamEvent(int bmask, short areas)
        {
            this.bmask = bmask;
            this.areas = areas;
        }

    }
}
