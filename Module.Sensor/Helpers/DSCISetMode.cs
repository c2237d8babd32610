namespace Module.Sensor.Helpers
{
    /// <summary>
    /// 探头模式
    /// </summary>
    public enum DSCISetMode
    {
        /// <summary>
        /// 设置串口 
        /// </summary>
        SetSerialIOCtl,
        /// <summary>
        /// Selects operating mode, alongside the serial and UDP settings.
        /// </summary>
        SetOPMode,
        SetUDPMode,
    } 
}
