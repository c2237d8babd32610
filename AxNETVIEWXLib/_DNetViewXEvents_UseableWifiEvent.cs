/*
 * Wraps the single result string of a UseableWifi event, storing it unchanged without parsing.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for UseableWifi
    /// </summary>
    public class _DNetViewXEvents_UseableWifiEvent
    {
        public string m_strResult;

        public _DNetViewXEvents_UseableWifiEvent(string m_strResult)
        {
            this.m_strResult = m_strResult;
        }

    }
}
