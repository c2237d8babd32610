using System.Linq;
using Module.Sensor.Models;

namespace Module.Sensor.Helpers
{
    /// <summary>
    /// 区域名称查询
    /// </summary>
    public static class AreaHelper
    {
        /// <summary>
        /// The name of the area the sensor is in; empty for a sensor that is gone or has no area.
        /// </summary>
        public static string GetAreaName(int sensorId)
        {
            var sensor = SensorMediator.Instance.AllSensors.FirstOrDefault(v => v.SensorId == sensorId);
            return sensor == null || sensor.Area == null ? "" : sensor.Area.AreaName;
        }
    }
}
