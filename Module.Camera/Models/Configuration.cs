/*
 * Loads the camera module's settings once, on first use of the type, by deserializing the XML at
 * Path into Instance. Property names have to match the file's element names to be filled. The
 * query strings and column maps are only data here, and nothing in this type runs them.
 */
using System.Collections.Generic;
using DbAccess;
using Infrastructure;

namespace Module.Camera.Models
{
    /// <summary>
    /// 配置文件：预览布局及数据库语句、列映射
    /// </summary>
    public class Configuration
    {
        public const string Path = "Resources\\Config\\CameraConfiguration.xml";

        static Configuration()
        {
            try
            {
                Instance = InfUtility.Deserialize<Configuration>(Path);
            }
            catch (System.Exception e)
            {
                // A missing or malformed file is only logged, which leaves Instance null, so every
                // reader of Instance must handle null.
                InfUtility.WriteExpLog(e);
            }
        }

        public static Configuration Instance { get; private set; }

        /// <summary>
        /// 预览布局（1：1个、2：4个、3：9个）
        /// </summary>
        public int GridViewType { get; set; }

        public string DataBaseParameterPrefix { get; set; }

        #region 数据库参数
        public string SelectCameraGridViewQuery { get; set; }
        public string InsertCameraGridViewQuery { get; set; }
        public string UpdateCameraGridViewQuery { get; set; }
        public string DeleteCameraGridViewQuery { get; set; }
        public string SelectLastCameraGridViewIdQuery { get; set; }
        public string SelectCameraQuery { get; set; }
        public string InsertCameraQuery { get; set; }
        public string UpdateCameraQuery { get; set; }
        public string DeleteCameraQuery { get; set; }
        public string SelectLastCameraIdQuery { get; set; }
        public string SelectCameraSensorQuery { get; set; }
        public string InsertCameraSensorQuery { get; set; }
        public string UpdateCameraSensorQuery { get; set; }
        public string DeleteCameraSensorQuery { get; set; }
        public string DeleteCameraSensorByCameraQuery { get; set; }
        public string SelectLastCameraSensorIdQuery { get; set; }
        public string SelectLastPresetIndexQuery { get; set; }
        public string SelectSensorQuery { get; set; }
        #endregion

        #region Col映射表
        public List<PropertyColumnMap> CameraGridViewMaps { get; set; }
        public List<PropertyColumnMap> CameraMaps { get; set; }
        public List<PropertyColumnMap> CameraSensorMaps { get; set; }
        public List<PropertyColumnMap> SensorMaps { get; set; }
        #endregion
    }
}
