// Stand-in for Enterprise Library 5 Logging: Logger.Write appends each entry to trace.log in the working
// directory.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public ICollection<string> Categories { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }

    public static class Logger
    {
        private const string LogFile = "trace.log";
        private static readonly object sync = new object();

        public static void Write(object message)
        {
            Write(message, "General");
        }

        public static void Write(object message, string category)
        {
            Write(new LogEntry { Categories = new[] { category }, Message = Convert.ToString(message) });
        }

        /// <summary>
        /// Every entry is written whatever its categories, unlike Enterprise Library, which routes
        /// entries by category through the configured filters and listeners.
        /// </summary>
        public static void Write(LogEntry log)
        {
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}{4}", DateTime.Now,
                string.Join(",", log.Categories ?? new string[0]), log.Title, log.Message, Environment.NewLine);
            lock (sync)
            {
                File.AppendAllText(LogFile, line);
            }
        }
    }
}
