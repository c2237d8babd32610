/*
 * Appends timestamped entries to a daily log file for each transport under a relative Log folder,
 * but only while the static IsWriteLog switch is on. Each write also tries to delete that
 * transport's file from seven days earlier.
 */
using System;
using System.IO;

namespace Transmission
{
    public class TransmissionUtility
    {
        public static bool IsWriteLog { get; set; }
        public static void WriteLog(TransmissionMode mode, string content)
        {
            if (!IsWriteLog)
            {
                return;
            }
            // Aliases share values with the named modes, so they pick the same file.
            string logFileName = "UDPLog.txt";
            switch (mode)
            {
                case TransmissionMode.UDP:
                    logFileName = "UDPLog.txt";
                    break;
                case TransmissionMode.SerialPort:
                    logFileName = "SPLog.txt";
                    break;
                case TransmissionMode.GPRS:
                    logFileName = "GSLog.txt";
                    break;
            }

            content = string.Format("\r\n{0}\t{1}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"), content);

            // The date is joined directly to the name, giving yyyy-MM-ddSPLog.txt for serial.
            string logPath = "Log\\" + DateTime.Now.ToString("yyyy-MM-dd") + logFileName;
            string logOldPath = "Log\\" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd") + logFileName;

            try
            {
                // Only the file dated exactly seven days back is removed; older files stay.
                if (File.Exists(logOldPath))
                {
                    File.Delete(logOldPath);
                }
            }
            catch
            {
            }

            if (!Directory.Exists("Log"))
            {
                // AppendAllText does not create missing folders, so this must run first.
                Directory.CreateDirectory("Log");
            }

            try
            {
                File.AppendAllText(logPath, content);
            }
            catch
            {
            }
        }
    }
}
