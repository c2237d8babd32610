/*
 * Polls KB8000 Modbus sensors one per cycle. Each exchange resets the shared receive event, sends
 * the line's read command and waits for OnNext to store a validated reply and set the event,
 * resending until a reply arrives or the send limit is reached. The polling loop and
 * DiagnoseSendCommand both run their exchange under exchangeLock, so a manual read and a poll
 * never wait on the event at the same time.
 */
using System;
using Transmission;

namespace Gather.Calroren
{
    /// <summary>
    /// Polls one sensor per cycle, round-robin, using 11-register blocks for each line.
    /// </summary>
    class KB8000ModbusGather : GatherBase
    {
        protected override void SendReceive(object state)
        {
            // Starting at -1 makes the first cycle poll index 0; with three targets the order runs
            // 0, 1, 2, 0.
            int lastTargetIndex = -1;
            var protocol = (KB8000ModbusProtocol)this.Protocol;
            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    // 从下一个开始进行检测 可自动排除掉之后或之前存在的空值项
                    lastTargetIndex = (lastTargetIndex + 1) % Targets.Count;
                    ITarget sensor = Targets[lastTargetIndex];
                    // 1.发送
                    sentBytes = protocol.GetCommand(sensor.ControllerAddress, sensor.LineNumber);
                    DateTime startReadTime = DateTime.Now; // 请求时间
                    bool hasResponse = false;
                    int sendCount = 0; // 发送次数
                    // Search mode allows two sends; normal polling allows six.
                    var retryCount = IsSearch ? 1 : 5;
                    var message = new ProtocolMessage() { SendDiagram = sentBytes };
                    lock (exchangeLock)
                    {
                        while (!hasResponse && sendCount <= retryCount)
                        {
                            // Resetting before each send keeps a signal left by an earlier reply
                            // from being taken as the answer to this one.
                            this.receiveEvent.Reset();
                            Transmitter.Send(sentBytes);  // 发送
                            message.MessageTime = DateTime.Now;
                            message.MessageType = MessageType.Send;
                            this.Notify(sensor, false, message);

                            // WaitOne returns true once OnNext sets the event, and the reply is
                            // not matched to this sensor's address.
                            hasResponse = this.receiveEvent.WaitOne(this.SendInterval);
                            sendCount++;
                        }

                        // 3.传感器上报
                        message.MessageTime = DateTime.Now;
                        // On timeout the final notice still carries the Received type, but it has
                        // no receive diagram or parsed fields.
                        message.MessageType = MessageType.Received;
                        // Replies of fourteen bytes or fewer are reported as answered but not parsed,
                        // since the parsers read up to byte 14.
                        if (hasResponse && receivedMessage.Diagram.Length > 14)
                        {
                            var diagram = receivedMessage.Diagram;
                            message.ReceiveDiagram = diagram;
                            message.Concentration = protocol.GetConcentration(diagram);
                            message.GasName = protocol.GetGas(diagram);
                            message.SensorState = protocol.GetState(diagram);

                            message.GasUnit = protocol.GetUnit(diagram);
                            // The reported address comes from reply byte 4, not from the target's
                            // line number.
                            message.SensorAddress = protocol.GetAddress(diagram);
                        }
                    }
                    // Notify is called outside the lock, so observers run without holding up a
                    // diagnose read.
                    this.Notify(sensor, hasResponse, message);

                    // 保持与接收频率一致
                    var sleepTime = this.SendInterval - DateTime.Now.Subtract(startReadTime).TotalMilliseconds;
                    // The elapsed time includes every retry, so after a timed-out wait it already
                    // exceeds the interval and no sleep follows. With an interval of 1000 ms and a
                    // first reply after 300 ms, the loop sleeps about 700 ms.
                    if (sleepTime > 0)
                    {
                        System.Threading.Thread.Sleep((int)sleepTime);
                    }
                }
                else
                {
                    // With no targets, the loop only rechecks the list once per interval.
                    System.Threading.Thread.Sleep(this.SendInterval);
                }
            }
        }
        /// <summary>
        /// Manual read with a 500 ms wait per send, up to six sends, only while running.
        /// </summary>
        public override void DiagnoseSendCommand(ITarget sensor)
        {
            var protocol = (KB8000ModbusProtocol)this.Protocol;
            if (sensor != null && isRunning)
            {
                lock (exchangeLock)
                {
                    // This path does not assign sentBytes, so OnNext accepts replies to this
                    // command only if sentBytes has already been set by an earlier poll.
                    byte[] diagram = protocol.GetCommand(sensor.ControllerAddress, sensor.LineNumber);
                    DateTime startReadTime = DateTime.Now; // 请求时间
                    bool hasResponse = false;
                    int sendCount = 0; // 发送次数
                    var message = new ProtocolMessage() { SendDiagram = diagram };
                    while (!hasResponse && sendCount <= 5)
                    {
                        this.receiveEvent.Reset();
                        Transmitter.Send(diagram);  // 发送
                        message.MessageTime = DateTime.Now;
                        message.MessageType = MessageType.Send;
                        this.Notify(sensor, false, message);

                        // The fixed 500 ms wait holds a silent sensor for about three seconds over
                        // six sends.
                        hasResponse = this.receiveEvent.WaitOne(500);
                        sendCount++;
                    }
                    message.MessageTime = DateTime.Now;
                    message.MessageType = MessageType.Received;
                    if (hasResponse && receivedMessage.Diagram.Length > 14)
                    {
                        var receiveDiagram = receivedMessage.Diagram;
                        message.ReceiveDiagram = receiveDiagram;
                        message.Concentration = protocol.GetConcentration(receiveDiagram);
                        message.GasName = protocol.GetGas(receiveDiagram);
                        message.SensorState = protocol.GetState(receiveDiagram);
                        message.GasUnit = protocol.GetUnit(receiveDiagram);
                        message.SensorAddress = protocol.GetAddress(receiveDiagram);
                    }
                    this.Notify(sensor, hasResponse, message);
                }
            }
        }

        /// <summary>
        /// A reply is accepted only after something has been sent and it passes validation; then
        /// the waiting loop is released.
        /// </summary>
        public override void OnNext(TransmissionMessage value)
        {
            // Frames that fail validation are dropped without waking the waiter, which then times
            // out and resends.
            if (sentBytes != null && Protocol.IsValidResponse(value.Diagram))
            {
                // The reply is stored before Set, so the woken thread reads this reply from
                // receivedMessage.
                receivedMessage = value;
                receiveEvent.Set();
            }
        }
    }
}
