namespace Transmission
{
    /// <summary>
    /// 报文数据。
    /// </summary>
    public class TransmissionMessage
    {
        /// <summary>
        /// 来源。
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// 诊断帧。
        /// </summary>
        public byte[] Diagram { get; set; }
    }
}
