/*
 * Maps the area breathing styles onto sensor state numbers, so each style equals the state code it
 * shows.
 */
namespace Module.Sensor.Models
{
    /// <summary>
    /// 区域呼吸样式，与Area.RefreshBreatheStyle的状态一致
    /// </summary>
    public static class AreaState
    {
        public const int Normal = SensorState.Normal;
        public const int Disconnect = SensorState.Abnormal;
        public const int Lower = SensorState.Alarm1;
        public const int High = SensorState.Alarm2;
    }
}
