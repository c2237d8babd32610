using System;

namespace Module.Sensor.Models
{
    /// <summary>
    /// 告警记录，也用作按日或按区域的告警统计行
    /// </summary>
    public class SensorAlarm
    {
        /// <summary>
        /// 区域ID
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 区域名称
        /// </summary>
        public string AreaName { get; set; }

        /// <summary>
        /// 传感器ID
        /// </summary>
        public int SensorId { get; set; }

        /// <summary>
        /// 告警类型，即告警时的状态编号
        /// </summary>
        public int AlarmType { get; set; }

        /// <summary>
        /// 告警日期
        /// </summary>
        public DateTime AlarmTime { get; set; }

        /// <summary>
        /// 告警数
        /// </summary>
        public int AlarmCount { get; set; }

        /// <summary>
        /// 气体名称
        /// </summary>
        public string GasName { get; set; }

        /// <summary>
        /// 值班人员
        /// </summary>
        public string UserName { get; set; }
    }
}
