using System;

namespace Gather
{
    /// <summary>
    /// 采集器事件参数
    /// </summary>
    public class TickEventArgs : EventArgs
    {
        /// <summary>
        /// 是否超时（没有收到有效回复）
        /// </summary>
        public bool IsTimeout { get; set; }

        /// <summary>
        /// 目标
        /// </summary>
        public ITarget Target { get; set; }

        /// <summary>
        /// 协议解析结果
        /// </summary>
        public ProtocolMessage ProtocolMessage { get; set; }

        /// <summary>
        /// 最后收到的报文
        /// </summary>
        public Transmission.TransmissionMessage TransmissionMessage { get; set; }
    }
}
