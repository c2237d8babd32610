/*
 * Pairs a url string with an integer channel for an RButtonDown event, in the same shape as the
 * other mouse payloads.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for RButtonDown
    /// </summary>
    public class _DNetViewXEvents_RButtonDownEvent
    {
        public string url;
        public int channel;

        public _DNetViewXEvents_RButtonDownEvent(string url, int channel)
        {
            this.url = url;
            this.channel = channel;
        }

    }
}
