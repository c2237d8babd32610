/*
 * Pairs a url string with an integer channel for an RButtonUp event, matching the RButtonDown
 * payload field for field.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for RButtonUp
    /// </summary>
    public class _DNetViewXEvents_RButtonUpEvent
    {
        public string url;
        public int channel;

        public _DNetViewXEvents_RButtonUpEvent(string url, int channel)
        {
            this.url = url;
            this.channel = channel;
        }

    }
}
