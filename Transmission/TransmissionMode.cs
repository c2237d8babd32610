namespace Transmission
{
    /// <summary>
    /// 通信方式
    /// </summary>
    public enum TransmissionMode
    {
        /// <summary>
        /// Also selects the log file name in TransmissionUtility.WriteLog.
        /// </summary>
        UDP,
        SerialPort,
        GPRS,
        Udp = UDP,
        Serial = SerialPort,
        TCP = GPRS
    }
}
