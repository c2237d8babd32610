/*
 * Carries one send or receive event to Notify: the frames exchanged, the time and message type,
 * and the decoded state and concentration for one target.
 */
using System;

namespace Gather
{
    public class ProtocolMessage
    {
        public int LinkId { get; set; }
        public Transmission.MessageType MessageType { get; set; }
        /// <summary>
        /// 协议报文
        /// </summary>
        public string MessageContent { get; set; }
        public DateTime MessageTime { get; set; }
        public string SensorState { get; set; }
        public int StateId { get; set; }

        public string GasName { get; set; }
        public int GasId { get; set; }
        public string GasUnit { get; set; }
        public double Concentration { get; set; }
        public byte[] SendDiagram { get; set; }
        public byte[] ReceiveDiagram { get; set; }

        public int SensorCount { get; set; }
        public int SensorAddress { get; set; }

        public override string ToString()
        {
            // E.g. state "正常" with concentration 12.5 gives "正常,12.5" when the current culture
            // uses a period as its decimal mark.
            return string.Format("{0},{1}", SensorState, Concentration);
        }
    }
}
