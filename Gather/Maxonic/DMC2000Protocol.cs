/*
 * Builds 8-byte Modbus read requests for a DMC2000 controller and decodes block replies in which
 * each target has one 2-byte register. The gatherer sends GetPowerCommand first and
 * GetConcentrationCommand second, then combines the two replies through GetPower and
 * GetConcentration. GetConcentration divides the raw value by a power of ten chosen by the
 * resolution.
 */
using System;
using System.Text;

namespace Gather.Maxonic
{
    public class DMC2000Protocol : IProtocol, ILineNumber
    {
        public const string ProtocolName = "DMC2000Bus";
        #region IProtocol 成员

        public string Name
        {
            get { return ProtocolName; }
        }

        public int DiagramLength
        {
            get { return 9; }
        }

        public byte[] GetUnitCommandBytes(byte controllerAddress)
        {
            // Reads one register at address 8; here crc[0] is written first, so on a little-endian
            // machine the CRC's low byte leads.
            byte[] buffer = new byte[] { 0, 3, 0, 8, 0, 1, 0, 0 };
            buffer[0] = controllerAddress;
            var bytes = CommonMethod.CRC16(buffer, 6);
            var crc = BitConverter.GetBytes(bytes);
            buffer[6] = crc[0];
            buffer[7] = crc[1];
            return buffer;
        }

        /// <summary>
        /// Base register for single-target reads; GetCommandBytes adds the sensor address to it.
        /// </summary>
        private int StartAddress = 0x8a;//寄存器的起始地址

        public byte[] GetCommandBytes(ITarget sensor)
        {
            // Both arguments are bytes, so this resolves to the byte overload below.
            return GetCommandBytes(sensor.ControllerAddress, sensor.LineNumber);
        }

        public byte[] GetConcentrationCommand(byte controllerAddress, int count)
        {
            // BitConverter.GetBytes returns machine order, so on little-endian machines
            // addressBytes[1] is the high byte and the register goes out high byte first.
            var addressBytes = BitConverter.GetBytes((short)0xe8);
            // Byte 5 asks for one register per target; byte 4 stays 0, so counts above 255 wrap.
            byte[] buffer = new byte[] { controllerAddress, 3, addressBytes[1], addressBytes[0], 0, (byte)count, 0, 0 };
            var bytes = CommonMethod.CRC16(buffer, buffer.Length - 2);
            var crc = BitConverter.GetBytes(bytes);
            // Places the CRC's high byte first on little-endian machines, the order
            // IsValidResponse reads back from replies.
            buffer[buffer.Length - 2] = crc[1];
            buffer[buffer.Length - 1] = crc[0];
            return buffer;
        }

        public byte[] GetPowerCommand(byte controllerAddress, int count)
        {
            var addressBytes = BitConverter.GetBytes((short)0x28);
            // Same layout as the concentration read, pointed at the resolution registers instead.
            byte[] buffer = new byte[] { controllerAddress, 3, addressBytes[1], addressBytes[0], 0, (byte)count, 0, 0 };
            var bytes = CommonMethod.CRC16(buffer, buffer.Length - 2);
            var crc = BitConverter.GetBytes(bytes);
            buffer[buffer.Length - 2] = crc[1];
            buffer[buffer.Length - 1] = crc[0];
            return buffer;
        }

        /// <summary>
        /// 发送气体浓度指令
        /// </summary>
        /// <param name="controllerAddress"></param>
        /// <param name="sensorAddress"></param>
        /// <returns></returns>
        public byte[] GetCommandBytes(byte controllerAddress, byte sensorAddress)
        {
            // E.g. sensorAddress 2 gives register 0x8c; a short holds any base-plus-byte sum.
            short address = (short)(StartAddress + sensorAddress);
            var addressBytes = BitConverter.GetBytes(address);
            byte[] buffer = new byte[] { controllerAddress, 3, addressBytes[1], addressBytes[0], 0, 1, 0, 0 };
            var bytes = CommonMethod.CRC16(buffer, buffer.Length - 2);
            var crc = BitConverter.GetBytes(bytes);
            buffer[buffer.Length - 2] = crc[1];
            buffer[buffer.Length - 1] = crc[0];
            return buffer;
        }

        /// <summary>
        /// A null diagram throws NullReferenceException at the first length check.
        /// </summary>
        public bool IsValidResponse(byte[] diagram)
        {
            // A reply too short to hold its byte count at diagram[2] is rejected here.
            if (diagram.Length < 3)
                return false;
            //校验返回报文长度
            if (diagram[2] + 5 != diagram.Length)
                return false;
            //校验CRC
            ushort t = (ushort)CommonMethod.CRC16(diagram, diagram.Length - 2);
            // The reply's CRC is read high byte first and compared with the computed CRC truncated
            // to 16 bits.
            int crc = diagram[diagram.Length - 2] * 256 + diagram[diagram.Length - 1];
            if (t != crc)
                return false;
            return true;
        }

        #endregion

        /// <summary>
        /// 获得浓度值
        /// </summary>
        /// <param name="diagram"></param>
        /// <param name="lineNumber">第几个线路即第几台检测仪，从1 开始</param>
        /// <param name="power">气体辨析度：0:"无"，1:"1位",</param>
        /// <returns></returns>
        public double GetConcentration(byte[] diagram, int lineNumber, int power)
        {
            // Line n's register starts at index 3 + (n - 1) * 2, high byte first.
            int i = diagram[lineNumber * 2 + 1] * 256 + diagram[lineNumber * 2 + 2];
            // E.g. raw 1234: power 0 gives 1234, 1 gives 123.4, 3 gives 1.234; any other power
            // returns the raw count.
            switch (power)
            {
                case 0:
                    return i / 1;
                case 1:
                    return i / 10.0;
                case 2:
                    return i / 100.0;
                case 3:
                    return i / 1000.0;
                default:
                    return i;
            }
        }

        public int GetPower(byte[] diagram, int lineNumber)
        {
            // Each register is 2 bytes, high byte first, from index 3; the resolution is the low byte.
            int startIndex = 4 + (lineNumber - 1) * 2;//报文中气体辨析度开始的位置
            return diagram[startIndex];
        }
    }
}
