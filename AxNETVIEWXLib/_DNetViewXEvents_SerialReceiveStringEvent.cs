/*
 * Wraps the string received for a SerialReceiveString event, stored unchanged in one public field.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for SerialReceiveString
    /// </summary>
    public class _DNetViewXEvents_SerialReceiveStringEvent
    {
        public string strReceive;

        public _DNetViewXEvents_SerialReceiveStringEvent(string strReceive)
        {
            this.strReceive = strReceive;
        }

    }
}
