using System;

namespace Transmission
{
    /// <summary>
    /// 消息信息。
    /// </summary>
    public class MessageInfo
    {
        /// <summary>
        /// 消息类型。
        /// </summary>
        public MessageType MsgType { get; internal set; }

        /// <summary>
        /// 消息时间。
        /// </summary>
        public DateTime MsgTime { get; internal set; }

        /// <summary>
        /// 消息体。
        /// </summary>
        public string MessageContent { get; internal set; }
    }

    /// <summary>
    /// 报文、操作信息、异常的数据传输类。
    /// </summary>
    public class DiganoseEventArgs : EventArgs
    {
        /// <summary>
        /// 报文输出处理时相关数据传输类
        /// </summary>
        public MessageInfo MsgInfo { get; internal set; }

        /// <summary>
        /// 报文数据
        /// </summary>
        public TransmissionMessage TransmissionMessage { get; internal set; }
    }
}
