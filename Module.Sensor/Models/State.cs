namespace Module.Sensor.Models
{
    /// <summary>
    /// 告警类型，与告警记录的状态编号一致
    /// </summary>
    public static class State
    {
        /// <summary>
        /// 低报
        /// </summary>
        public const int Low = SensorState.Alarm1;
        /// <summary>
        /// 高报
        /// </summary>
        public const int High = SensorState.Alarm2;
    }
}
