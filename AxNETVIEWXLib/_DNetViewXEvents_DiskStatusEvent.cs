/*
 * Holds two integer status values for a DiskStatus event, one for each disk field.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for DiskStatus
    /// </summary>
    public class _DNetViewXEvents_DiskStatusEvent
    {
        public int disk1status;
        public int disk2status;

        /// <summary>
        /// Both arguments are int, so swapping them compiles silently and would report the disks
        /// reversed.
        /// </summary>
        public _DNetViewXEvents_DiskStatusEvent(int disk1status, int disk2status)
        {
            this.disk1status = disk1status;
            this.disk2status = disk2status;
        }

    }
}
