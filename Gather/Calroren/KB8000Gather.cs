/*
 * Polls KB8000 controllers in round-robin order, building one request per target from its
 * controller address alone and reporting each send and outcome through Notify. Each exchange
 * resets receiveEvent, sends, and waits for a signal before retrying. This all happens under
 * exchangeLock, which DiagnoseSendCommand also takes, so a diagnostic request cannot overlap a
 * polling one. A received frame is parsed by KB8000Protocol for concentration, gas, state and
 * unit, but the message's sensor address is not set here. Each pass is padded with sleep to keep
 * requests roughly SendInterval apart.
 */
using System;
using Transmission;

namespace Gather.Calroren
{
    /// <summary>
    /// 单独的命令地址口
    /// </summary>
    class KB8000Gather : GatherBase
    {
        protected override void SendReceive(object state)
        {
            // The loop marks itself running on entry and keeps going until isRunning is cleared.
            isRunning = true;
            int searchTargetIndex = -1;

            var protocol = (KB8000Protocol)this.Protocol;

            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    // Taking the index modulo the current count keeps it in range even if targets
                    // are removed between passes.
                    searchTargetIndex = (searchTargetIndex + 1) % Targets.Count;

                    var sensor = Targets[searchTargetIndex];
                    sentBytes = protocol.GetCommand(sensor.ControllerAddress);
                    DateTime startReadTime = DateTime.Now; // 请求时间
                    int sendCount = 0; // 发送次数
                    // At most retryCount + 1 sends happen: two while searching and six during
                    // normal polling.
                    var retryCount = IsSearch ? 1 : 5;
                    bool hasResponse = false;
                    var message = new ProtocolMessage() { SendDiagram = sentBytes };
                    lock (exchangeLock)
                    {
                        while (!hasResponse && sendCount <= retryCount)
                        {
                            // Clearing the event before each send stops an earlier signal from
                            // counting as this reply.
                            this.receiveEvent.Reset();
                            Transmitter.Send(sentBytes);  // 发送
                            message.MessageTime = DateTime.Now;
                            message.MessageType = MessageType.Send;
                            this.Notify(sensor, false, message);

                            // A response is whatever the receive handler signals within the interval
                            // after this send; the frame itself is not matched to this sensor.
                            hasResponse = this.receiveEvent.WaitOne(this.SendInterval);
                            sendCount++;
                        }

                        // 3.传感器上报
                        message.MessageTime = DateTime.Now;
                        message.MessageType = MessageType.Received;
                        // No length check comes before parsing here, so the parsers get whatever
                        // frame the receive side accepted.
                        if (hasResponse)
                        {
                            var diagram = receivedMessage.Diagram;
                            message.ReceiveDiagram = diagram;
                            message.Concentration = protocol.GetConcentration(diagram);
                            message.GasName = protocol.GetGasName(diagram);
                            message.SensorState = protocol.GetState(diagram);
                            message.GasUnit = protocol.GetUnit(diagram);
                        }
                    }
                    // The final result is reported after the lock is released.
                    this.Notify(sensor, hasResponse, message);

                    // 保持与接收频率一致
                    var sleepTime = this.SendInterval - DateTime.Now.Subtract(startReadTime).TotalMilliseconds;
                    // With a 1000 ms interval and a 250 ms exchange, the loop sleeps 750 ms. If
                    // retries took longer than the interval, it continues at once.
                    if (sleepTime > 0)
                    {
                        System.Threading.Thread.Sleep((int)sleepTime);
                    }
                }
                else
                {
                    // An empty target list still waits one interval per pass rather than spinning.
                    System.Threading.Thread.Sleep(this.SendInterval);
                }
            }
        }
        public override void DiagnoseSendCommand(ITarget sensor)
        {
            var protocol = (KB8000Protocol)this.Protocol;
            if (sensor != null && isRunning)
            {
                lock (exchangeLock)
                {
                    byte[] diagram = protocol.GetCommand(sensor.ControllerAddress);
                    DateTime startReadTime = DateTime.Now; // 请求时间
                    int sendCount = 0; // 发送次数
                    bool hasResponse = false;
                    var message = new ProtocolMessage() { SendDiagram = diagram };
                    // Diagnostics allow up to six sends with a fixed 500 ms wait, independent of
                    // SendInterval and IsSearch.
                    while (!hasResponse && sendCount <= 5)
                    {
                        this.receiveEvent.Reset();
                        Transmitter.Send(diagram);  // 发送
                        message.MessageTime = DateTime.Now;
                        message.MessageType = MessageType.Send;
                        this.Notify(sensor, false, message);

                        hasResponse = this.receiveEvent.WaitOne(500);
                        sendCount++;
                    }
                    message.MessageTime = DateTime.Now;
                    message.MessageType = MessageType.Received;
                    if (hasResponse)
                    {
                        var receiveDiagram = receivedMessage.Diagram;
                        message.ReceiveDiagram = receiveDiagram;
                        message.Concentration = protocol.GetConcentration(receiveDiagram);
                        message.GasName = protocol.GetGasName(receiveDiagram);
                        message.SensorState = protocol.GetState(receiveDiagram);
                        message.GasUnit = protocol.GetUnit(receiveDiagram);
                    }
                    this.Notify(sensor, hasResponse, message);
                }
            }
        }
    }
}
