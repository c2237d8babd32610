using System;
using Infrastructure;

namespace Shell.Models
{
    /// <summary>
    /// Settings of the shell, read once from the XML file at Path: the trial period and the
    /// prompts shown after a language switch.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// A failure is only logged, so Instance stays null.
        /// </summary>
        static Configuration()
        {
            try
            {
                Instance = InfUtility.Deserialize<Configuration>(Path);
            }
            catch (Exception e)
            {
                InfUtility.WriteExpLog(e);
            }
        }

        public static Configuration Instance { get; private set; }

        /// <summary>
        /// Relative path, so it resolves against the process working directory.
        /// </summary>
        public const string Path = "Resources\\Config\\ShellConfiguration.xml";

        /// <summary>
        /// Length of the trial period in days.
        /// </summary>
        public int EvaluationDays { get; set; }

        /// <summary>
        /// The date of the first start, recorded in the file by that start.
        /// </summary>
        public DateTime FirstRunDate { get; set; }

        /// <summary>
        /// Shown after switching to Chinese.
        /// </summary>
        public string ChineseLabel { get; set; }

        /// <summary>
        /// Shown after switching to English.
        /// </summary>
        public string EnglishLabel { get; set; }
    }
}
