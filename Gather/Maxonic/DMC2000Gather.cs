/*
 * Polls a single controller, the one addressed by the first target, in two exchanges per pass. The
 * first exchange reads one resolution register per target and caches it in sensorPower. The second
 * reads one concentration register per target and scales each value by its cached resolution
 * before the threshold checks and Notify. Targets map to registers by list position, not by
 * LineNumber, and each pass is padded to SendInterval milliseconds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Transmission;

namespace Gather.Maxonic
{
    public class DMC2000Gather : GatherBase
    {
        /// <summary>
        /// Keyed by target position; entries survive failed reads, so a missed resolution reply
        /// reuses the last good value, or 0 before any.
        /// </summary>
        private Dictionary<int, int> sensorPower = new Dictionary<int, int>();
        protected override void SendReceive(object state)
        {
            // Set on entry, so the loop runs whatever isRunning held before this call.
            isRunning = true;
            // Throws InvalidCastException unless Protocol is a DMC2000Protocol.
            DMC2000Protocol protocol = (DMC2000Protocol)this.Protocol;
            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    //根据第一个传感器获得控制器地址
                    ITarget sensor = Targets.FirstOrDefault();
                    // A null first entry ends SendReceive altogether rather than skipping the
                    // pass.
                    if (sensor == null)
                        return;
                    // Every target is read through this one address; the ControllerAddress of the
                    // other targets is never consulted.
                    var controllerAddress = sensor.ControllerAddress;
                    //对分析仪发送读浓度命令
                    this.sentBytes = protocol.GetConcentrationCommand(controllerAddress, Targets.Count);
                    //对分析仪发送读档位命令
                    var powerBytes = protocol.GetPowerCommand(controllerAddress, Targets.Count);
                    DateTime begin = DateTime.Now;
                    var result = false;
                    int i = 0;
                    // Each exchange below allows count + 1 sends: 6 normally, 2 in search mode.
                    int count = IsSearch ? 1 : 5;
                    var procotolMessage = new ProtocolMessage { SendDiagram = this.sentBytes };
                    while (!result && i <= count)
                    {
                        receiveEvent.Reset();
                        // The resolution read goes first because decoding the concentrations later
                        // needs its values.
                        this.Transmitter.Send(powerBytes);
                        procotolMessage.MessageTime = DateTime.Now;
                        procotolMessage.MessageType = MessageType.Send;
                        Notify(sensor, false, procotolMessage);
                        result = receiveEvent.WaitOne(this.SendInterval);
                        i++;
                    }
                    for (int j = 0; j < Targets.Count; j++)
                    {
                        // Adding 0 on first sight guarantees that the sensorPower lookup during
                        // concentration decoding finds every index below Targets.Count.
                        if (!sensorPower.ContainsKey(j))
                            sensorPower.Add(j, 0);
                        if (result)
                        {
                            // Target j reads register j, which GetPower addresses as line j + 1.
                            sensorPower[j] = protocol.GetPower(receivedMessage.Diagram, j + 1);
                        }
                    }

                    // Cleared so the concentration read gets its own full set of attempts.
                    result = false;
                    i = 0;
                    while (!result && i <= count)
                    {
                        receiveEvent.Reset();
                        this.Transmitter.Send(this.sentBytes);
                        procotolMessage.MessageTime = DateTime.Now;
                        procotolMessage.MessageType = MessageType.Send;
                        Notify(sensor, false, procotolMessage);
                        result = receiveEvent.WaitOne(this.SendInterval);
                        i++;
                    }

                    for (var j = 0; j < Targets.Count; j++)
                    {
                        procotolMessage.MessageTime = DateTime.Now;
                        procotolMessage.MessageType = MessageType.Receive;
                        var s = Targets[j];
                        if (result)
                        {
                            var diagram = receivedMessage.Diagram;
                            procotolMessage.SendDiagram = this.sentBytes;
                            procotolMessage.ReceiveDiagram = diagram;
                            // This reply carries no per-line state, so each answered target starts
                            // with the normal text before the threshold checks.
                            procotolMessage.SensorState = "正常";
                            // E.g. raw value 1234 with cached resolution 2 gives 12.34.
                            var concentration = protocol.GetConcentration(diagram, j + 1, sensorPower[j]);
                            var range = (IRange)s;
                            if (concentration < range.WarnHigh && concentration >= range.WarnLow)
                            {
                                procotolMessage.SensorState = "低报";
                            }
                            else if (concentration >= range.WarnHigh)
                            {
                                procotolMessage.SensorState = "高报";
                            }
                            procotolMessage.Concentration = concentration;
                        }
                        // Every target is notified; if the concentration read failed, result is
                        // false and no concentration is set.
                        Notify(s, result, procotolMessage);
                    }

                    // E.g. SendInterval 2000 after 900 ms spent across both exchanges sleeps 1100
                    // ms.
                    double t = this.SendInterval - DateTime.Now.Subtract(begin).TotalMilliseconds;
                    if (t > 0)
                    {
                        Thread.Sleep((int)t);
                    }
                }
                else
                    Thread.Sleep(SendInterval);
            }
        }
    }
}
