/*
 * Polls each configured target in turn over Modbus, retrying a read request until a checked reply
 * arrives or the send budget runs out, then turns the reply into a sensor state and concentration
 * and reports it through Notify. SendReceive runs on the thread that Run starts and leaves once
 * isRunning is cleared. DiagnoseSendCommand runs on the caller's thread for a single sensor. Both
 * send through Transmitter, reset and wait on the receiveEvent that OnNext signals, and read
 * receivedMessage. Both hold exchangeLock for the whole send-and-read, so neither can take the
 * other's reply.
 */
using System;
using System.Threading;
using Transmission;

namespace Gather.AlvoTro
{
    /// <summary>
    /// modbus协议通讯
    /// </summary>
    public class AlvoTroModBusGather : GatherBase
    {
        protected override void SendReceive(object state)
        {
            // Starts at -1 so the first increment selects index 0; the modulo against the current
            // Count wraps back to 0 after the last target.
            int sensorIndex = -1;
            AlvoTroModBusProtocol alvotroModbusProtocol = (AlvoTroModBusProtocol)Protocol;

            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    sensorIndex = (sensorIndex + 1) % Targets.Count;
                    ITarget target = Targets[sensorIndex];

                    sentBytes = alvotroModbusProtocol.GetCommand(target.ControllerAddress);
                    // startTime is taken before any retry, so the pacing at the end counts all
                    // retries against SendInterval.
                    DateTime startTime = DateTime.Now;
                    //发送失败5次
                    bool receiveSuccess = false;
                    //正常通讯发5次，搜寻发1次
                    int sendCount = 0, maxSendCount = IsSearch ? 1 : 5;

                    ProtocolMessage message = new ProtocolMessage()
                    {
                        SendDiagram = sentBytes,
                    };

                    lock (exchangeLock)
                    {
                        while (!receiveSuccess && sendCount <= maxSendCount)
                        {
                            // Clears a signal left by a reply that arrived after an earlier wait
                            // had given up, so WaitOne only returns true for a reply that comes
                            // after this send.
                            this.receiveEvent.Reset();
                            Transmitter.Send(sentBytes);

                            //保存信息
                            message.MessageTime = DateTime.Now;
                            message.MessageType = MessageType.Send;

                            // Each attempt raises a Send-type Notify, which Notify routes to
                            // DiagNoseTick listeners only.
                            this.Notify(target, false, message);
                            // The wait uses SendInterval, the same value that paces the cycle;
                            // when IsSearch is set, maxSendCount is 1, which cuts the retries
                            // spent on addresses that never answer.
                            receiveSuccess = this.receiveEvent.WaitOne(SendInterval);

                            ++sendCount;

                        }

                        //数据整理
                        message.MessageTime = DateTime.Now;
                        message.MessageType = MessageType.Receive;
                        if (receiveSuccess)
                        {

                            // Every target polled here must also implement IRange, or this cast
                            // throws InvalidCastException.
                            IRange range = (IRange)target;
                            byte[] receivedByte = this.receivedMessage.Diagram;
                            message.ReceiveDiagram = receivedByte;
                            message.SensorAddress = alvotroModbusProtocol.GetAddress(receivedByte);
                            message.SensorState = "正常";
                            // Scaling follows the target's configured SensorType, not the type
                            // register in the reply. With WarnLow 20 and WarnHigh 50, a reading of
                            // 35 gives 低报, 50 gives 高报 and 10 stays 正常. Notify later maps these
                            // texts to StateId 2, 3 and 1.
                            double concentration = alvotroModbusProtocol.GetConcentration(receivedByte, target.SensorType);
                            if (concentration >= range.WarnLow && concentration < range.WarnHigh)
                            {
                                message.SensorState = "低报";
                            }
                            else if (concentration >= range.WarnHigh)
                            {
                                message.SensorState = "高报";
                            }
                            message.Concentration = concentration;
                        }
                    }

                    // The receive Notify runs after the lock is released, so Tick handlers don't
                    // hold up a DiagnoseSendCommand waiting on exchangeLock; on a timeout Notify
                    // overwrites the state with 超时.
                    this.Notify(target, receiveSuccess, message);

                    // Example: with SendInterval 1000 and an exchange that took 300 ms, the loop
                    // sleeps 700 ms; if the exchange took longer than the interval, there is no
                    // sleep.
                    double sleepInterval = SendInterval - DateTime.Now.Subtract(startTime).TotalMilliseconds;
                    if (sleepInterval > 0)
                    {
                        Thread.Sleep((int)sleepInterval);
                    }
                }
                else
                {
                    // With no targets the loop idles for one interval and checks again, so targets
                    // added later are picked up.
                    Thread.Sleep(SendInterval);
                }
            }
        }
        /// <summary>
        /// Does nothing unless a sensor is given and polling is running. Otherwise it performs one
        /// polling step's exchange for that sensor, but each attempt waits a fixed 500 ms, and the
        /// receive Notify is raised while exchangeLock is still held.
        /// </summary>
        public override void DiagnoseSendCommand(ITarget sensor)
        {
            AlvoTroModBusProtocol alvotroModbusProtocol = (AlvoTroModBusProtocol)Protocol;

            if (sensor != null && isRunning)
            {
                lock (exchangeLock)
                {
                    byte[] commandBytes = alvotroModbusProtocol.GetCommand(sensor.ControllerAddress);
                    //发送失败5次
                    bool receiveSuccess = false;
                    int sendCount = 0;

                    ProtocolMessage message = new ProtocolMessage()
                    {
                        SendDiagram = commandBytes
                    };

                    while (!receiveSuccess && sendCount <= 5)
                    {
                        this.receiveEvent.Reset();
                        Transmitter.Send(commandBytes);

                        //保存信息
                        message.MessageTime = DateTime.Now;
                        message.MessageType = MessageType.Send;

                        this.Notify(sensor, false, message);
                        // receiveEvent is shared with the polling thread, which waits for this
                        // exchange to end before it sends again.
                        receiveSuccess = this.receiveEvent.WaitOne(500);
                        ++sendCount;
                    }


                    //数据整理
                    message.MessageTime = DateTime.Now;
                    message.MessageType = MessageType.Receive;
                    if (receiveSuccess)
                    {
                        IRange range = (IRange)sensor;
                        byte[] receivedByte = this.receivedMessage.Diagram;
                        message.ReceiveDiagram = receivedByte;
                        message.SensorAddress = alvotroModbusProtocol.GetAddress(receivedByte);
                        message.SensorState = "正常";
                        double concentration = alvotroModbusProtocol.GetConcentration(receivedByte, sensor.SensorType);
                        if (concentration >= range.WarnLow && concentration < range.WarnHigh)
                        {
                            message.SensorState = "低报";
                        }
                        else if (concentration >= range.WarnHigh)
                        {
                            message.SensorState = "高报";
                        }
                        message.Concentration = concentration;
                    }

                    this.Notify(sensor, receiveSuccess, message);
                }
            }
        }
    }
}
