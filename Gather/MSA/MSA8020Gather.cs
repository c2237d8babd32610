/*
 * Polls controllers in turn. Each pass picks the next target round-robin and sends one block read
 * built by MSA8020Protocol, retrying until receiveEvent is signalled. It then decodes every target
 * on that controller from the one reply and passes each to Notify. Passes are padded to last at
 * least SendInterval milliseconds.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Transmission;

namespace Gather.MSA
{
    /// <summary>
    /// Reads every line of a controller, up to the highest line number, with one block request each
    /// cycle and reports that controller's targets from the reply.
    /// </summary>
    public class MSA8020Gather : GatherBase
    {
        protected override void SendReceive(object state)
        {
            // Starts at -1 so the first pass takes index 0; taking the modulo of the current Count
            // keeps it in range if Targets shrinks.
            int sensorIndex = -1;
            MSA8020Protocol protocol = (MSA8020Protocol)Protocol;
            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    sensorIndex = (sensorIndex + 1) % Targets.Count;
                    var sensor = Targets[sensorIndex];
                    // The highest LineNumber over all Targets sets the block length; passing an
                    // int selects the block-read overload of GetCommand.
                    this.sentBytes = protocol.GetCommand(sensor.ControllerAddress, Targets.Max(v => (int)v.LineNumber));
                    DateTime begin = DateTime.Now;
                    var result = false;
                    int i = 0;
                    // The loop below sends at most count + 1 times: 6 normally, 2 while IsSearch
                    // is set.
                    int count = IsSearch ? 1 : 5;
                    var procotolMessage = new ProtocolMessage { SendDiagram = this.sentBytes };
                    while (!result && i <= count)
                    {
                        // Reset before each send so a signal left from earlier is not taken as
                        // this reply.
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
                        // Targets on other controllers are skipped here and reported when
                        // round-robin reaches one of them.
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
                            // E.g. WarnLow 25, WarnHigh 50: a reading of 30 gives the low-alarm
                            // text, 60 the high-alarm text, and 10 keeps the state from GetState.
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
                        Notify(s, result, procotolMessage);
                    }

                    // E.g. SendInterval 1000 with 300 ms spent sleeps 700 ms; if the retries took
                    // longer, the next pass starts at once.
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
