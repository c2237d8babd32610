using System;

namespace Transmission
{
    /// <summary>
    /// 消息类型枚举
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 终端操作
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
        /// 异常
        /// </summary>
        Exception,
    }
}
