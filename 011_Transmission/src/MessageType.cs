namespace Transmission
{
    /// <summary>
    /// 报文类型
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 报文数据
        /// </summary>
        Diagram,

        /// <summary>
        /// 操作信息
        /// </summary>
        Operate,

        /// <summary>
        /// 异常
        /// </summary>
        Exception
    }
}
