using System;
using Infrastructure.Event;
using Infrastructure.Models;
using Infrastructure.Repository;

namespace Infrastructure
{
    /// <summary>
    /// State and notices shared by all modules: language, alarm count, licence, login, the
    /// operation log and the alarm join to the cameras.
    /// </summary>
    public class InfMediator
    {
        static InfMediator()
        {
            Instance = new InfMediator();
        }

        private InfMediator()
        {
            Repository = new DbRepository();
        }

        public static InfMediator Instance { get; private set; }

        public Configuration Config
        {
            get { return Configuration.Instance; }
        }

        public DbRepository Repository { get; private set; }

        #region 语言
        /// <summary>
        /// Raised with the new language code as sender.
        /// </summary>
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// Saves the code in the configuration, then tells every listener.
        /// </summary>
        public void LanguageChange(string code)
        {
            Config.CurrentLanguageCode = code;
            InfUtility.Serialize(Config, Configuration.Path);
            if (LanguageChanged != null)
            {
                LanguageChanged(code, EventArgs.Empty);
            }
        }
        #endregion

        #region 报警
        public static event EventHandler AlarmCountChanged;

        public int AlarmCount { get; private set; }

        public void AlarmCountChange(int count)
        {
            AlarmCount = count;
            if (AlarmCountChanged != null)
            {
                AlarmCountChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised with the SensorModel as sender when a sensor enters or leaves alarm.
        /// </summary>
        public static event EventHandler CameraGoToPresetEvent;

        public void CameraGoToPreset(SensorModel sensor)
        {
            if (CameraGoToPresetEvent != null)
            {
                CameraGoToPresetEvent(sensor, EventArgs.Empty);
            }
        }
        #endregion

        #region 授权
        public static event EventHandler CanUseableChanged;

        /// <summary>
        /// Set by the shell at start: the first run date it recorded.
        /// </summary>
        public DateTime FirstRunTime { get; set; }

        private DateTime expiryDateTime;

        /// <summary>
        /// Set by the shell at start: the end of the evaluation period.
        /// </summary>
        public DateTime ExpiryDateTime
        {
            get { return expiryDateTime; }
            set
            {
                expiryDateTime = value;
                if (CanUseableChanged != null)
                {
                    CanUseableChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True only while the evaluation period runs; false until the shell sets it.
        /// </summary>
        public bool CanUseable
        {
            get { return DateTime.Now < ExpiryDateTime; }
        }
        #endregion

        #region 用户
        public bool IsLogin { get; set; }

        /// <summary>
        /// Id of the logged-in user, written with each operation log row.
        /// </summary>
        public int EmployeeId { get; set; }
        #endregion
    }
}
