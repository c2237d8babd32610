namespace Infrastructure.Event
{
    /// <summary>
    /// What the camera part is told about a sensor whose alarm starts or ends.
    /// </summary>
    public class SensorModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string SensorState { get; set; }

        public string GasName { get; set; }

        public double Concentration { get; set; }

        public string GasUnit { get; set; }

        /// <summary>
        /// True when the sensor enters alarm, false when its alarm clears.
        /// </summary>
        public bool IsAlarm { get; set; }
    }
}
