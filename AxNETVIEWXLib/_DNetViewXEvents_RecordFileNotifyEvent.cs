/*
 * Describes a recorded file for RecordFileNotify: a short channel, time and name as unparsed
 * strings, and an int size.
 */
namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for RecordFileNotify
    /// </summary>
    public class _DNetViewXEvents_RecordFileNotifyEvent
    {
        public short channel;
        public string filetime;
        public string filename;
        public int filesize;

        /// <summary>
        /// Values are stored exactly as passed, so an empty or null filetime is handed on without
        /// validation.
        /// </summary>
        public _DNetViewXEvents_RecordFileNotifyEvent(short channel, string filetime, string filename, int filesize)
        {
            this.channel = channel;
            this.filetime = filetime;
            this.filename = filename;
            this.filesize = filesize;
        }

    }
}
