/*
 * Carries JPEGData as a string buffer with a separate int size; the constructor does not check
 * that size agrees with pbuff.Length.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for JPEGData
    /// </summary>
    public class _DNetViewXEvents_JPEGDataEvent
    {
        public string pbuff;
        public int size;

        public _DNetViewXEvents_JPEGDataEvent(string pbuff, int size)
        {
            this.pbuff = pbuff;
            this.size = size;
        }

    }
}
