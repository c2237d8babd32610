/*
 * Pairs a url string with an integer channel for a ClickSel event; the constructor only stores
 * both values unchanged.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for ClickSel
    /// </summary>
    public class _DNetViewXEvents_ClickSelEvent
    {
        public string url;
        public int channel;

        public _DNetViewXEvents_ClickSelEvent(string url, int channel)
        {
            this.url = url;
            this.channel = channel;
        }

    }
}
