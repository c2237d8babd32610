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
        /// 命令发送
        /// </summary>
        Send,

        /// <summary>
        /// 命令回复
        /// </summary>
        Receive,

        /// <summary>
        /// 命令回复
        /// </summary>
        Received = Receive,

        /// <summary>
        /// 异常
        /// </summary>
        Exception,

        /// <summary>
        /// 异常
        /// </summary>
        ExceptionReceive = Exception,

        /// <summary>
        /// 异常
        /// </summary>
        Error = Exception
    }
}
