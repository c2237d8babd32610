using System.Linq;
using Module.Sensor.Models;

namespace Module.Sensor.Helpers
{
    /// <summary>
    /// 传感器状态显示与区域图初始位置
    /// </summary>
    public static class SensorHelper
    {
        /// <summary>
        /// 区域图上每行的传感器图标数
        /// </summary>
        private const int IconsPerRow = 10;

        /// <summary>
        /// 下一个新传感器在区域图上的序号
        /// </summary>
        private static int columnCount;

        /// <summary>
        /// The colour configured for the state; a state that is not configured takes the colour of
        /// the last basic state, as its icon does.
        /// </summary>
        public static string GetSensorStateColor(SensorState state)
        {
            return (state ?? SensorMediator.Instance.BasicSensorStates.Last()).Color;
        }

        /// <summary>
        /// The state name in the current language; an id without a name takes the name of the last
        /// entry.
        /// </summary>
        public static string GetSensorState(int stateId)
        {
            var names = SensorLang.Instance.SensorStateNames;
            return (names.FirstOrDefault(v => v.Key == stateId) ?? names.Last()).Value;
        }

        /// <summary>
        /// New sensors are placed after the ones the area already holds.
        /// </summary>
        public static void InitSensorAreaColumnCount(Area area)
        {
            columnCount = area.Sensors.Count;
        }

        /// <summary>
        /// Places the sensor in the next free cell of a grid of icons on the area map and on the
        /// plant map, ten to a row.
        /// </summary>
        public static void InitSensorAreaPosition(Models.Sensor sensor)
        {
            sensor.OrgLongitude = sensor.OrgViewLongitude = sensor.Longitude = (columnCount % IconsPerRow) * sensor.SensorIconWidth;
            sensor.OrgLatitude = sensor.OrgViewLatitude = sensor.Latitude = (columnCount / IconsPerRow) * sensor.SensorIconHeight;
            columnCount++;
        }
    }
}
