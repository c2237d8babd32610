/*
 * Round-robins over Targets, and on each pass sends one MSA9020Protocol block read for the chosen
 * target's controller. It retries until receiveEvent signals a reply, then decodes concentration
 * and state for every target on that controller, applies the warning thresholds and calls Notify.
 * Each pass lasts at least SendInterval milliseconds.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Transmission;

namespace Gather.MSA
{
    /// <summary>
    /// Polls one controller per cycle with a block read up to the highest line number and reports
    /// that controller's targets; each line takes 5 registers here.
    /// </summary>
    public class MSA9020Gather : GatherBase
    {
        protected override void SendReceive(object state)
        {
            // Begins at -1 so the first pass selects index 0; the modulo follows the current Count
            // if Targets changes.
            int sensorIndex = -1;
            MSA9020Protocol protocol = (MSA9020Protocol)Protocol;
            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    sensorIndex = (sensorIndex + 1) % Targets.Count;
                    var sensor = Targets[sensorIndex];
                    // Passing an int picks the block overload; the highest LineNumber of all
                    // targets fixes how many lines are read.
                    this.sentBytes = protocol.GetCommand(sensor.ControllerAddress, Targets.Max(v => (int)v.LineNumber));
                    DateTime begin = DateTime.Now;
                    var result = false;
                    int i = 0;
                    // The retry loop allows count + 1 sends: 6 normally, 2 during a search.
                    int count = IsSearch ? 1 : 5;
                    var procotolMessage = new ProtocolMessage { SendDiagram = this.sentBytes };
                    while (!result && i <= count)
                    {
                        // Clearing the event before sending keeps an earlier signal from counting
                        // as this reply.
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
                        // Only targets on the polled controller are reported this pass.
                        if (s.ControllerAddress != sensor.ControllerAddress)
                            continue;
                        if (result)
                        {
                            var diagram = receivedMessage.Diagram;
                            procotolMessage.SendDiagram = this.sentBytes;
                            procotolMessage.ReceiveDiagram = diagram;
                            procotolMessage.SensorState = protocol.GetState(diagram, s.LineNumber);
                            var concentration = protocol.GetConcentration(diagram, s.LineNumber);
                            var range = (IRange)s;
                            // E.g. WarnLow 10, WarnHigh 20: 15 gives the low-alarm text, 20 the
                            // high-alarm text, and 5 keeps the GetState result.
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
                        // Reached for each matching target even when no reply came, with result
                        // false.
                        Notify(s, result, procotolMessage);
                    }
                    
                    // E.g. SendInterval 1000 after 250 ms sleeps 750 ms; no sleep once retries
                    // exceed the interval.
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
