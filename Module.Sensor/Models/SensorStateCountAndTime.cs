/*
 * One point of a count curve: the count and its time.
 */
using System;

namespace Module.Sensor.Models
{
    /// <summary>
    /// 状态数量曲线上的一个点
    /// </summary>
    public class SensorStateCountAndTime
    {
        public int Count { get; set; }
        public DateTime OccurTime { get; set; }
    }
}
