using System;
using System.Collections.Generic;
using DbAccess;

namespace Infrastructure.Models
{
    /// <summary>
    /// Settings shared by all modules, read once from the XML file at Path and shared through
    /// Instance. Saving and change notice both go through ConfigChange.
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
        public const string Path = "Resources\\Config\\InfrastructureConfiguration.xml";

        /// <summary>
        /// The language folder under Resources\LanguageData, such as zh-Hans or en.
        /// </summary>
        public string CurrentLanguageCode { get; set; }
        public bool IsExhibition { get; set; }
        public string WindowIconUri { get; set; }
        public string LogoIconUri { get; set; }
        public string VersionNumber { get; set; }
        public string DateTimeFormat { get; set; }

        #region 自动打印
        public string LastPrintTime { get; set; }
        public int PrintInterval { get; set; }
        /// <summary>
        /// 1 = minutes, 2 = hours, 3 = days.
        /// </summary>
        public int PrintPeriodIndex { get; set; }
        public bool IsRunPrint { get; set; }
        #endregion

        #region 操作日志
        public string DataBaseParameterPrefix { get; set; }
        public string InsertLogQuery { get; set; }
        public string SelectLogCountQuery { get; set; }
        public string SelectLogsQuery { get; set; }
        public List<PropertyColumnMap> LogMaps { get; set; }
        #endregion

        public static event EventHandler ConfigChanged;

        /// <summary>
        /// Writes the file, then tells the listeners.
        /// </summary>
        public void ConfigChange()
        {
            InfUtility.Serialize(this, Path);
            if (ConfigChanged != null)
            {
                ConfigChanged(null, EventArgs.Empty);
            }
        }
    }
}
