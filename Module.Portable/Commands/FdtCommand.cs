namespace Module.Portable.Commands
{
    /// <summary>
    /// The instrument date and time ("KDT"). A write sends "write,KDT,yy,MM,dd,HH,mm,ss,end."; a read
    /// is answered by a date reply "KDT,yy-MM-dd,end." and then a time reply "KDT,HH:mm:ss,end.".
    /// </summary>
    public class FdtCommand : Command
    {
        public const string Name = "KDT";

        private static readonly FdtCommand Reply = new FdtCommand();

        public FdtCommand()
            : base(Name)
        {
        }

        public static bool IsDateResponse(string text)
        {
            return Reply.IsReadResponse(text) && Reply.Extract(text).Contains("-");
        }

        public static bool IsTimeResponse(string text)
        {
            return Reply.IsReadResponse(text) && Reply.Extract(text).Contains(":");
        }

        /// <summary>
        /// Year, month and day. The instrument keeps the year as its last two digits (the write sends
        /// the year less 2000), so a short year comes back as a full year: "24" gives "2024".
        /// </summary>
        public static string[] GetDateString(string text)
        {
            string[] date = Reply.Extract(text).Split('-');
            if (date[0].Length <= 2)
            {
                date[0] = "20" + date[0].PadLeft(2, '0');
            }
            return date;
        }

        /// <summary>
        /// Hour, minute and second.
        /// </summary>
        public static string[] GetTime(string text)
        {
            return Reply.Extract(text).Split(':');
        }
    }
}
