/*
 * Tests the Gather protocol factories, the frame encoding and decoding, and the polling gatherers
 * without any device. Controller is an in-memory ITransmitter that answers each sent request
 * through its Reply function, and ReplyTo builds valid reply frames for the KB8000, TC200 and
 * Modbus protocols. Gatherer connects a factory's gatherer to that controller. RunUntil starts it,
 * waits for a matching Tick and stops it. Snapshot copies each tick. The timing tests check that a
 * late reply, or the reply to a manual read made during polling, is credited to the right target.
 */
using System;
using System.Linq;
using System.Threading;
using Gather;
using Gather.AlvoTro;
using Gather.Calroren;
using Gather.Maxonic;
using Transmission;
using Xunit;

namespace Tests.Libs
{
    public class GatherTests
    {
        [Fact]
        public void EveryProtocolNameGivesThatProtocolAndItsOwnGatherer()
        {
            // The names must be exactly the set the factories produce, with none missing and none
            // extra.
            var names = new[]
            {
                "KB8000", "KB8000MF", "KB8000 Modbus", "KB6000III", "TC200", "TC200_N", "TC200_R", "TC200 GPRS",
                "MSA8020 Modbus", "MSA8020_1 Modbus", "MSA9020 Modbus", "MSA9020_1 Modbus",
                "DMC2000Bus", "DAM3058F", "DAM3024D", "AlvoTroModbus"
            };

            // Both sides are sorted, so the order of the factories does not matter.
            Assert.Equal(names.OrderBy(n => n), Factory.GetFactories().Select(f => f.CreateProtocol().Name).OrderBy(n => n));
            foreach (var name in names)
            {
                var factory = Factory.GetFactories().First(f => f.CreateProtocol().Name.Equals(name));
                var protocol = factory.CreateProtocol().GetType().Name;
                // The gatherer's class name must equal the protocol's class name with "Protocol"
                // replaced by "Gather", ignoring case.
                Assert.Equal(protocol.Replace("Protocol", "Gather"), factory.CreateGather().GetType().Name, StringComparer.OrdinalIgnoreCase);
            }
        }

        [Fact]
        public void TC200FramesCarryAddressChecksumPrecisionAndState()
        {
            var protocol = new TC200Protocol();

            // The command is 0xff, the address, six zero bytes and a checksum. The checksum is the
            // negated sum of bytes 1 to 7: -2 gives 0xfe.
            Assert.Equal(new byte[] { 0xff, 0x02, 0, 0, 0, 0, 0, 0, 0xfe }, protocol.GetCommandBytes(new Target { ControllerAddress = 2 }));
            // address 2, two decimals (5 << 5) with status 5 (low alarm), raw 1234, unit 1, gas 1
            var reply = new byte[] { 0xff, 0x00, 0x02, 0xa5, 0x04, 0xd2, 0x01, 0x01, 0x00 };
            // The checksum is set the same way. Bytes 1 to 7 sum to 383 (0x17f), and the negated
            // low byte is 0x81, so bytes 1 to 8 sum to 0 modulo 256.
            reply[8] = (byte)-reply.Skip(1).Take(7).Sum(b => b);

            Assert.True(protocol.IsValidResponse(reply));
            Assert.Equal(2, protocol.GetAddress(reply));
            // 0x04d2 is 1234, and with two decimals it reads as 12.34.
            Assert.Equal(12.34, protocol.GetConcentration(reply), 6);
            Assert.Equal(2, Dictionaries.StateDictionary.Single(s => s.Value == protocol.GetState(reply)).Key);
            Assert.Equal(1, Dictionaries.GasNameDictionary.Single(g => g.Value == protocol.GetGas(reply)).Key);
            Assert.Equal("%LEL", protocol.GetUnit(reply));
            // Changing one data byte breaks the checksum, so the frame must be rejected.
            reply[4]++;
            Assert.False(protocol.IsValidResponse(reply));
        }

        [Fact]
        public void ModbusFramesCarryTheirCrcLowByteFirst()
        {
            var protocol = new AlvoTroModBusProtocol();
            // address 1, reading 1234; the CRC 9e 28 reads as a negative short
            var reply = new byte[] { 0x01, 0x03, 0x06, 0x00, 0x01, 0x00, 0x00, 0x04, 0xd2, 0x9e, 0x28 };

            // The request is address 1, function 3, start register 0 and count 3, followed by the
            // CRC 05 cb, low byte first.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x03, 0x05, 0xcb }, protocol.GetCommand(1));
            Assert.True(protocol.IsValidResponse(reply));
            Assert.Equal(1, protocol.GetAddress(reply));
            // Bytes 7 and 8, 0x04d2, give the reading 1234.
            Assert.Equal(1234, protocol.GetConcentration(reply, 0));
            reply[10] ^= 1;
            Assert.False(protocol.IsValidResponse(reply));
            // A two-byte frame is too short to hold a CRC. It must be rejected without being read
            // past its end.
            Assert.False(new DMC2000Protocol().IsValidResponse(new byte[] { 0x01, 0x03 }));
        }

        [Fact]
        public void KB8000UnitIsTheTopTwoBitsOfTheGasByte()
        {
            // The reply's gas byte is 53 (0x35). Its top two bits are 00, which is decoded as
            // "LEL".
            var controller = new Controller { Reply = request => ReplyTo("KB8000", request, 100) };

            var e = RunUntil(Gatherer("KB8000", controller, new Target { ControllerAddress = 1 }), t => true);

            Assert.Equal("LEL", e.ProtocolMessage.GasUnit);
        }

        [Theory]
        [InlineData("KB8000")]
        [InlineData("KB8000 Modbus")]
        [InlineData("KB6000III")]
        [InlineData("TC200")]
        [InlineData("AlvoTroModbus")]
        [InlineData("MSA8020 Modbus")]
        [InlineData("MSA8020_1 Modbus")]
        [InlineData("MSA9020 Modbus")]
        [InlineData("MSA9020_1 Modbus")]
        public void ReplyAfterTheWaitIsNotTakenByTheNextSensor(string protocolName)
        {
            // Reply returns null, so the controller never answers by itself. request keeps the
            // last frame the gatherer sent.
            byte[] request = null;
            var controller = new Controller { Reply = r => { request = r; return null; } };
            Target a = new Target { ControllerAddress = 1, LineNumber = 1 }, b = new Target { ControllerAddress = 2, LineNumber = 1 };
            var gather = Gatherer(protocolName, controller, a, b);
            // a's reply comes in just after its wait has run out
            gather.Tick += (s, e) => { if (e.Target == a) controller.Deliver(ReplyTo(protocolName, request, 100)); };

            // At a's Tick the last request is still a's, so the frame delivered then carries a's
            // address. It must not be taken as b's answer, so b also times out.
            Assert.True(RunUntil(gather, e => e.Target == b).IsTimeout);
        }

        [Theory]
        [InlineData("KB8000")]
        [InlineData("KB8000 Modbus")]
        [InlineData("KB6000III")]
        [InlineData("TC200")]
        [InlineData("AlvoTroModbus")]
        public void ManualReadWhilePollingGetsItsOwnReply(string protocolName)
        {
            // a is polled and silent; d answers
            var controller = new Controller { Reply = r => r[protocolName == "KB8000" ? 3 : protocolName == "TC200" ? 1 : 0] == 2 ? ReplyTo(protocolName, r, 200) : null };
            // The controller above answers only frames addressed to 2, which is d. The address
            // sits at byte 3 of a KB8000 request, byte 1 of a TC200 request and byte 0 of a Modbus
            // request.
            Target a = new Target { ControllerAddress = 1 }, d = new Target { ControllerAddress = 2 };
            var gather = Gatherer(protocolName, controller, a);
            // polling is set when a's request goes out, so the manual read of d starts only while
            // a is being polled.
            var polling = new ManualResetEventSlim();
            // a's send starts the manual read of d, whose send is listed for a while before its read waits
            gather.DiagNoseTick += (s, e) => { if (e.Target == a) polling.Set(); else Thread.Sleep(10); };
            TickEventArgs diagnosed = null;
            // d's tick is copied as it is raised, before the gatherer reuses the message.
            gather.Tick += (s, e) => { if (e.Target == d) diagnosed = Snapshot(e); };

            var polled = RunUntil(gather, e => e.Target == a, () =>
            {
                // meanwhile runs after Run has returned, waiting up to five seconds for a's send
                // before it reads d.
                Assert.True(polling.Wait(5000));
                gather.DiagnoseSendCommand(d);
            });

            Assert.True(polled.IsTimeout);
            Assert.False(diagnosed.IsTimeout);
            // d's received frame must be exactly the reply built from d's own command, not a frame
            // meant for a.
            Assert.Equal(ReplyTo(protocolName, gather.Protocol.GetCommandBytes(d), 200), diagnosed.ProtocolMessage.ReceiveDiagram);
        }

        [Fact]
        public void TC200_RManualReadReportsTheReply()
        {
            var target = new Target { ControllerAddress = 1 };
            // The cast gives access to SendReceive, which the manual read needs.
            var gather = (TC200_RGather)Gatherer("TC200_R", new Controller { Reply = request => ReplyTo("TC200_R", request, 100) }, target);

            // the polling loop reports generated readings, with no reply frame
            var read = RunUntil(gather, e => e.ProtocolMessage.ReceiveDiagram != null, () => gather.SendReceive(target));

            // The reported concentration is the 100 carried in the reply frame.
            Assert.Equal(100, read.ProtocolMessage.Concentration);
        }

        [Theory]
        [InlineData("MSA8020 Modbus")]
        [InlineData("MSA8020_1 Modbus")]
        [InlineData("MSA9020 Modbus")]
        [InlineData("MSA9020_1 Modbus")]
        public void MsaTargetsTakeTheirOwnControllersReading(string protocolName)
        {
            // Each controller answers with its address times 100. b at address 2 must read 200,
            // and a's 100 must not be taken for it.
            var controller = new Controller { Reply = request => ReplyTo(protocolName, request, request[0] * 100) };
            Target a = new Target { ControllerAddress = 1, LineNumber = 1 }, b = new Target { ControllerAddress = 2, LineNumber = 1 };

            var e = RunUntil(Gatherer(protocolName, controller, a, b), t => t.Target == b);

            Assert.Equal(200, e.ProtocolMessage.Concentration);
        }

        [Theory]
        [InlineData("MSA8020 Modbus", 4)]
        [InlineData("MSA8020_1 Modbus", 4)]
        [InlineData("MSA9020 Modbus", 5)]
        [InlineData("MSA9020_1 Modbus", 5)]
        public void MsaBlockReadReachesTheHighestLine(string protocolName, int registersPerLine)
        {
            byte[] request = null;
            var controller = new Controller { Reply = r => { request = r; return null; } };

            RunUntil(Gatherer(protocolName, controller, new Target { ControllerAddress = 1, LineNumber = 1 }, new Target { ControllerAddress = 1, LineNumber = 3 }), e => true);

            Assert.Equal(3 * registersPerLine + 2, request[5]);
        }

        /// <summary>
        /// Takes the first factory whose protocol name matches and gives the gatherer a fresh
        /// protocol from it. A SendInterval of 20 keeps each polling cycle short.
        /// </summary>
        private static GatherBase Gatherer(string protocolName, ITransmitter controller, params Target[] targets)
        {
            var factory = Factory.GetFactories().First(f => f.CreateProtocol().Name.Equals(protocolName));
            var gather = factory.CreateGather();
            gather.Protocol = factory.CreateProtocol();
            gather.SendInterval = 20;
            gather.Transmitter = controller;
            gather.Targets.AddRange(targets);
            return gather;
        }

        /// <summary>
        /// Runs the gatherer (and then meanwhile, if given) until a Tick matches; returns a copy of that tick.
        /// </summary>
        private static TickEventArgs RunUntil(GatherBase gather, Func<TickEventArgs, bool> match, Action meanwhile = null)
        {
            // found keeps the first match only; later ticks are ignored.
            TickEventArgs found = null;
            var ticked = new ManualResetEventSlim();
            gather.Tick += (s, e) =>
            {
                if (found == null && match(e))
                {
                    found = Snapshot(e);
                    ticked.Set();
                }
            };
            try
            {
                // Run starts polling and returns, so meanwhile runs while the loop is going.
                gather.Run();
                if (meanwhile != null)
                {
                    meanwhile();
                }
                // The five-second bound makes a missing tick fail the test instead of hanging it.
                Assert.True(ticked.Wait(5000));
                return found;
            }
            finally
            {
                // Stop is in finally so that a failed assertion does not leave the gatherer
                // polling during later tests.
                gather.Stop();
            }
        }

        /// <summary>
        /// The gatherers reuse one message for a cycle, so a tick is copied when it is raised.
        /// </summary>
        private static TickEventArgs Snapshot(TickEventArgs e)
        {
            // Only the fields the tests assert are copied: Concentration, GasUnit and
            // ReceiveDiagram.
            var m = e.ProtocolMessage;
            return new TickEventArgs
            {
                Target = e.Target,
                IsTimeout = e.IsTimeout,
                ProtocolMessage = new ProtocolMessage { Concentration = m.Concentration, GasUnit = m.GasUnit, ReceiveDiagram = m.ReceiveDiagram }
            };
        }

        /// <summary>
        /// A valid reply to the request, carrying the reading (value) of its first line.
        /// </summary>
        private static byte[] ReplyTo(string protocolName, byte[] request, int value)
        {
            if (protocolName == "KB8000")
            {
                // ff, 0, 0, address, 0, state normal, reading, 53 (unit LEL, gas 53), ..., checksum
                var frame = new byte[] { 0xff, 0, 0, request[3], 0, 1, (byte)(value >> 8), (byte)value, 53, 0, 0, 0, 0, 0, 0, 0 };
                // The frame has 16 bytes. The address is copied from request[3], the reading is
                // big-endian at bytes 6 and 7, and byte 15 is the negated sum of bytes 1 to 14.
                frame[15] = (byte)-frame.Skip(1).Take(14).Sum(b => b);
                return frame;
            }
            if (protocolName.StartsWith("TC200"))
            {
                // The address comes from request[1] and the reading is big-endian at bytes 4 and
                // 5. The checksum at byte 8 follows the same negated-sum rule over bytes 1 to 7.
                var frame = new byte[] { 0xff, 0, request[1], 0x01, (byte)(value >> 8), (byte)value, 1, 1, 0 };
                frame[8] = (byte)-frame.Skip(1).Take(7).Sum(b => b);
                return frame;
            }
            // Modbus: address, 3, byte count, the registers asked for (the reading at bytes 7 and 8), CRC low byte first
            var reply = new byte[request[5] * 2 + 5];
            reply[0] = request[0];
            reply[1] = 3;
            reply[2] = (byte)(request[5] * 2);
            reply[7] = (byte)(value >> 8);
            reply[8] = (byte)value;
            // This is the Modbus CRC-16: it starts at 0xffff, uses the reflected polynomial
            // 0xa001, and runs over every byte except the last two.
            int crc = 0xffff;
            for (int i = 0; i < reply.Length - 2; i++)
            {
                crc ^= reply[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xa001 : crc >> 1;
                }
            }
            // The CRC is written low byte first, as Modbus frames carry it.
            reply[reply.Length - 2] = (byte)crc;
            reply[reply.Length - 1] = (byte)(crc >> 8);
            return reply;
        }
    }

    /// <summary>
    /// A property bag implementing the target and range interfaces the gatherers accept. These
    /// tests set only ControllerAddress and LineNumber.
    /// </summary>
    internal class Target : ITarget, IRange
    {
        public int SensorType { get; set; }
        public byte ControllerAddress { get; set; }
        public byte LineNumber { get; set; }
        public double RangeHigh { get; set; }
        public double RangeLow { get; set; }
        public double WarnLow { get; set; }
        public double WarnHigh { get; set; }
        public string GasName { get; set; }
    }

    /// <summary>
    /// A controller link in memory: each request is answered at once with what Reply gives (nothing for null).
    /// </summary>
    internal class Controller : ITransmitter
    {
        /// <summary>
        /// Holds a single subscriber. Subscribe replaces it, so Deliver reaches only the most
        /// recent one and needs Subscribe to have been called first.
        /// </summary>
        private IObserver<TransmissionMessage> observer;

        public Func<byte[], byte[]> Reply { get; set; }

        public event EventHandler<DiganoseEventArgs> Tick;

        public void Send(byte[] data)
        {
            // Reply runs synchronously inside Send, so an answer reaches the gatherer before Send
            // returns.
            var reply = Reply(data);
            if (reply != null)
            {
                Deliver(reply);
            }
        }

        /// <summary>
        /// Deliver is public so that a test can push a frame at any moment, as the late-reply test
        /// does from a Tick handler.
        /// </summary>
        public void Deliver(byte[] diagram)
        {
            observer.OnNext(new TransmissionMessage { Diagram = diagram });
        }

        public IDisposable Subscribe(IObserver<TransmissionMessage> observer)
        {
            this.observer = observer;
            // The controller returns itself as the subscription, and disposing it does nothing.
            return this;
        }

        public void Open()
        {
        }

        public void Dispose()
        {
        }
    }
}
