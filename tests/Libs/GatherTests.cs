using System;
using System.Linq;
using Gather;
using Gather.AlvoTro;
using Gather.Calroren;
using Xunit;

namespace Tests.Libs
{
    public class GatherTests
    {
        [Fact]
        public void EveryProtocolNameGivesThatProtocolAndItsOwnGatherer()
        {
            var names = new[]
            {
                "KB8000", "KB8000MF", "KB8000 Modbus", "KB6000III", "TC200", "TC200_N", "TC200_R", "TC200 GPRS",
                "MSA8020 Modbus", "MSA8020_1 Modbus", "MSA9020 Modbus", "MSA9020_1 Modbus",
                "DMC2000Bus", "DAM3058F", "DAM3024D", "AlvoTroModbus"
            };

            Assert.Equal(names.OrderBy(n => n), Factory.GetFactories().Select(f => f.CreateProtocol().Name).OrderBy(n => n));
            foreach (var name in names)
            {
                var factory = Factory.GetFactories().First(f => f.CreateProtocol().Name.Equals(name));
                var protocol = factory.CreateProtocol().GetType().Name;
                Assert.Equal(protocol.Replace("Protocol", "Gather"), factory.CreateGather().GetType().Name, StringComparer.OrdinalIgnoreCase);
            }
        }

        [Fact]
        public void TC200FramesCarryAddressChecksumPrecisionAndState()
        {
            var protocol = new TC200Protocol();

            Assert.Equal(new byte[] { 0xff, 0x02, 0, 0, 0, 0, 0, 0, 0xfe }, protocol.GetCommandBytes(new Target { ControllerAddress = 2 }));
            // address 2, two decimals (5 << 5) with status 5 (low alarm), raw 1234, unit 1, gas 1
            var reply = new byte[] { 0xff, 0x00, 0x02, 0xa5, 0x04, 0xd2, 0x01, 0x01, 0x00 };
            reply[8] = (byte)-reply.Skip(1).Take(7).Sum(b => b);

            Assert.True(protocol.IsValidResponse(reply));
            Assert.Equal(2, protocol.GetAddress(reply));
            Assert.Equal(12.34, protocol.GetConcentration(reply), 6);
            Assert.Equal(2, Dictionaries.StateDictionary.Single(s => s.Value == protocol.GetState(reply)).Key);
            Assert.Equal(1, Dictionaries.GasNameDictionary.Single(g => g.Value == protocol.GetGas(reply)).Key);
            Assert.Equal("%LEL", protocol.GetUnit(reply));
            reply[4]++;
            Assert.False(protocol.IsValidResponse(reply));
        }

        [Fact]
        public void ModbusFramesCarryTheirCrcLowByteFirst()
        {
            var protocol = new AlvoTroModBusProtocol();
            // address 1, reading 1234; the CRC 9e 28 reads as a negative short
            var reply = new byte[] { 0x01, 0x03, 0x06, 0x00, 0x01, 0x00, 0x00, 0x04, 0xd2, 0x9e, 0x28 };

            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x03, 0x05, 0xcb }, protocol.GetCommand(1));
            Assert.True(protocol.IsValidResponse(reply));
            Assert.Equal(1, protocol.GetAddress(reply));
            Assert.Equal(1234, protocol.GetConcentration(reply, 0));
            reply[10] ^= 1;
            Assert.False(protocol.IsValidResponse(reply));
        }
    }

    internal class Target : ITarget
    {
        public int SensorType { get; set; }
        public byte ControllerAddress { get; set; }
        public byte LineNumber { get; set; }
    }
}
