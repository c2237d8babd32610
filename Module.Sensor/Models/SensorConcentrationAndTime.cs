/*
 * One reading on the curve: a gas concentration and when it occurred.
 */
using System;

namespace Module.Sensor.Models
{
    /// <summary>
    /// 浓度曲线上的一个点
    /// </summary>
    public class SensorConcentrationAndTime
    {
        public double Concentration { get; set; }
        public DateTime OccurTime { get; set; }
    }
}
