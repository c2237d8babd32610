/*
 * Polls the DAM3024D output line of each target in turn, sending one request per target per cycle
 * with no retries. The coil byte it reads is reported through Notify as the message's
 * Concentration. It shares receiveEvent and receivedMessage with GatherBase.OnNext but takes no
 * exchangeLock, and it keeps the base no-op DiagnoseSendCommand.
 */
using System;
using Transmission;
using System.Threading;

namespace Gather.ZenraVik
{
    /// <summary>
    /// DAM3024D型数字量输出集
    /// </summary>
    internal class Dam3024DGather : GatherBase
    {
        protected override void SendReceive(object state)
        {
            int sensorIndex = -1;
            DAM3024DProtocol dam3024Protocol = (DAM3024DProtocol)Protocol;

            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    // The index starts at -1 so the first pass picks target 0, then wraps with the
                    // modulo.
                    sensorIndex = (sensorIndex + 1) % Targets.Count;
                    ITarget target = Targets[sensorIndex];

                    sentBytes = dam3024Protocol.GetCommandBytes(target.ControllerAddress, target.LineNumber);
                    // Reset comes before Send, so only a reply that arrives after this request can
                    // end the wait.
                    this.receiveEvent.Reset();
                    Transmitter.Send(sentBytes);
                    DateTime startTime = DateTime.Now;

                    //保存信息
                    ProtocolMessage message = new ProtocolMessage()
                    {
                        MessageTime = DateTime.Now,
                        MessageType = MessageType.Send,
                        SendDiagram = sentBytes
                    };
                    this.Notify(target, false, message);
                    // Waits up to SendInterval; a timeout makes Notify mark the receive message 超时
                    // with StateId 4.
                    bool receiveSuccess = this.receiveEvent.WaitOne(SendInterval);

                    //数据整理
                    message.MessageTime = DateTime.Now;
                    message.MessageType = MessageType.Receive;
                    if (receiveSuccess)
                    {
                        byte[] receivedByte = this.receivedMessage.Diagram;
                        message.SendDiagram = this.sentBytes;
                        message.ReceiveDiagram = receivedByte;
                        // The raw status byte, 0 to 255, is stored unchanged, with no scaling and
                        // no threshold check.
                        message.Concentration = dam3024Protocol.GetValue(receivedByte);
                    }

                    this.Notify(target, receiveSuccess, message);

                    // Pacing counts from just after the send, so each cycle takes at least
                    // SendInterval; for example, a reply after 200 ms with a 500 ms interval
                    // leaves a 300 ms sleep.
                    double sleepInterval = SendInterval - DateTime.Now.Subtract(startTime).TotalMilliseconds;
                    if (sleepInterval > 0)
                    {
                        Thread.Sleep((int)sleepInterval);
                    }
                }
                else
                {
                    Thread.Sleep(SendInterval);
                }
            }
        }
    }
}
