namespace Transmission
{
    /// <summary>
    /// Outcome codes for a device exchange.
    /// </summary>
    public enum TransmissionCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        Normal,

        /// <summary>
        /// 超时
        /// </summary>
        Timeout,

        /// <summary>
        /// 无效的数据报文
        /// </summary>
        InvalidDiagram
    }
}
