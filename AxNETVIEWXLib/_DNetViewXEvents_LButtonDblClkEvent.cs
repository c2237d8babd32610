/*
 * Pairs a url string with an integer channel for an LButtonDblClk event, in the same shape as the
 * ClickSel payload.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for LButtonDblClk
    /// </summary>
    public class _DNetViewXEvents_LButtonDblClkEvent
    {
        public string url;
        public int channel;

        public _DNetViewXEvents_LButtonDblClkEvent(string url, int channel)
        {
            this.url = url;
            this.channel = channel;
        }

    }
}
