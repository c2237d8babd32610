/*
 * Holds the sensor module's settings as one XML-serialized object. A static constructor loads
 * Instance from the file at Path. ConfigChange writes the current object back to that same file
 * and then announces the change through the static ConfigChanged event. Besides plain settings,
 * the object carries query strings, property-to-column map lists and per-state display entries
 * (StateConfigMapper), which other code reads from Instance. If loading throws, the exception is
 * logged and Instance stays null, so readers of Instance must be prepared for null.
 */
using System;
using System.Collections.Generic;
using DbAccess;
using Infrastructure;
using Infrastructure.Models;

namespace Module.Sensor.Models
{
    /// <summary>
    /// One entry of StateConfigs, tying a StateId to icon, colour and notify settings. The
    /// XmlAttribute markers make each property an attribute of its element rather than a child
    /// element. Only IsSelected raises PropertyChanged; the other properties change silently, so
    /// bound views do not refresh when they are set.
    /// </summary>
    public class StateConfigMapper : ModelBase
    {
        private bool isSelected;

        [System.Xml.Serialization.XmlAttribute]
        public virtual int StateId { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public virtual string IconUri { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public virtual string StateIcon { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public virtual string Color { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public virtual bool Notify { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // The field is stored before the event is raised, so handlers that read IsSelected
                // see the new value. The event is raised even when the value is unchanged.
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }

    public class Configuration
    {
        /// <summary>
        /// Runs once, before the first use of a static member other than the const Path. The
        /// exception is caught and logged here, so it does not surface as a
        /// TypeInitializationException on every later access; Instance simply remains null.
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

        /// <summary>
        /// The setter is private, and only the static constructor assigns it. Changes are therefore
        /// made on this shared object and persisted with ConfigChange.
        /// </summary>
        public static Configuration Instance { get; private set; }

        /// <summary>
        /// A const is compiled into its callers, so reading Path does not trigger the static
        /// constructor.
        /// </summary>
        public const string Path = "Resources\\Config\\SensorConfiguration.xml";
        public string AlarmDBPath { get; set; }
        public string MessageDBPath { get; set; }
        public string DiagOkUri { get; set; }
        public string HorSplitUri { get; set; }
        public string VerSplitUri { get; set; }
        public string LinkSelectedUri { get; set; }
        public string MapUri { get; set; }
        public int ControllerAddressStart { get; set; }
        public int ControllerAddressEnd { get; set; }
        public bool IsTurnOnBell { get; set; }
        public bool IsShowAlarm { get; set; }
        public string DataBaseParameterPrefix { get; set; }
        /// <summary>
        /// Declared as a byte, so the configured count is limited to 0 through 255.
        /// </summary>
        public byte SensorQuantity { get; set; }
        public int ExportPageSize { get; set; }
        public int SendInterval { get; set; }
        public int SearchSensorInterval { get; set; }
        public int SearchSensorIntervalMin { get; set; }
        public int LineSeriesMaxCounts { get; set; }
        public int LineSeriesMaxPoints { get; set; }
        public int MaxValidSensorMessageDays { get; set; }
        public bool LaunchGather { get; set; }
        public bool ShowTimeoutSensor { get; set; }
        public double HorizontalZoomLevel { get; set; }
        public double VerticalZoomLevel { get; set; }
        public bool IsWriteLog { get; set; }
        public double SensorIconWidth { get; set; }
        public double SensorIconHeight { get; set; }
        /// <summary>
        /// Each list entry is serialized as an element named Mapper inside the StateConfigs
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("Mapper")]
        public List<StateConfigMapper> StateConfigs { get; set; }

        #region 数据库参数
        public string UpdateAreaQuery { get; set; }
        public string InsertAreaQuery { get; set; }
        public string DeleteAreaQuery { get; set; }
        public string SelectAreaQuery { get; set; }
        public string SelectLastAreaIdQuery { get; set; }
        public string SelectAreaSensorCountQuery { get; set; }
        public string UpdateAreaSensorQuery { get; set; }
        public string InsertAreaSensorQuery { get; set; }
        public string DeleteAreaSensorQuery { get; set; }
        public string SelectLinkQuery { get; set; }
        public string UpdateLinkQuery { get; set; }
        public string DeleteLinkQuery { get; set; }
        public string DeleteUnLinkQuery { get; set; }
        public string InsertLinkQuery { get; set; }
        public string SelectLastLinkIdQuery { get; set; }
        public string InsertSensorQuery { get; set; }
        public string SelectSensorQueryByLinkId { get; set; }
        public string SelectSensorQueryByOrgId { get; set; }
        public string UpdateSensorQuery { get; set; }
        public string DeleteSensorQuery { get; set; }
        public string SelectLastSensorIdQuery { get; set; }
        public string InsertLinkSensorQuery { get; set; }
        public string DeleteLinkSensorQuery { get; set; }
        public string DeleteSensorMessageByUnSensorQuery { get; set; }
        public string DeleteSensorMessageBySensorQuery { get; set; }
        public string DeleteSensorMessageByDateQuery { get; set; }
        public string SelectSensorAlarmCountQuery { get; set; }
        public string SelectSensorAlarmTimesQuery { get; set; }
        public string SelectSensorAlarmAreaQuery { get; set; }
        public string SelectSensorAlarmByAreaQuery { get; set; }
        public string DeleteSensorAlarmByDateQuery { get; set; }
        public string DeleteLogByDateQuery { get; set; }
        #endregion

        #region Col映射表
        public List<PropertyColumnMap> AreaMaps { get; set; }
        public List<PropertyColumnMap> LinkMaps { get; set; }
        public List<PropertyColumnMap> SensorMaps { get; set; }
        public List<PropertyColumnMap> SensorMessageMaps { get; set; }
        public List<PropertyColumnMap> ExportMessageMaps { get; set; }
        public List<PropertyColumnMap> DiagnoseMessageMaps { get; set; }
        public List<PropertyColumnMap> PrintSensorMessageMaps { get; set; }
        public List<PropertyColumnMap> SensorAlarmMaps { get; set; }
        public List<PropertyColumnMap> SensorAlarmCountMaps { get; set; }
        public List<PropertyColumnMap> SensorAlarmAreaMaps { get; set; }
        public List<PropertyColumnMap> ExportSensorAlramMaps { get; set; }
        #endregion

        /// <summary>
        /// Entries are serialized as elements named Mapper, the same way as StateConfigs.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("Mapper")]
        public List<Infrastructure.Mapper<int, int>> AvailableBaudrates { get; set; }

        public static event EventHandler ConfigChanged;
        /// <summary>
        /// Saves first and notifies second, so if Serialize throws, the event is not raised. The
        /// event is static and passes a null sender, so a handler cannot tell which instance
        /// changed and has to read Instance.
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
