/*
 * Holds the type and channel integers of an Alarm event, set by the constructor in that order and
 * left publicly writable.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for Alarm
    /// </summary>
    public class _DNetViewXEvents_AlarmEvent
    {
        public int type;
        public int channel;

        public _DNetViewXEvents_AlarmEvent(int type, int channel)
        {
            this.type = type;
            this.channel = channel;
        }

    }
}
