/*
 * Builds and checks Modbus function-3 frames for five-register-per-line controllers, laid out like
 * MSA9020Protocol except that the block read starts at register 0. The gatherer uses the int
 * GetCommand overload, and GetCommandBytes uses the byte overload for one register.
 */
using System;
using System.Text;
using System.Timers;

namespace Gather.MSA
{
    public class MSA9020_1Protocol : IProtocol, ILineNumber
    {
        public const string ProtocolName = "MSA9020_1 Modbus";
        #region IProtocol 成员

        public string Name
        {
            get { return ProtocolName; }
        }

        public bool IsValidResponse(byte[] diagram)
        {
            var result = false;
            if (diagram != null)
            {
                int commLength = 5;
                if (diagram.Length > commLength)
                {
                    // The reply must echo function code 3.
                    var functionValid = diagram[1] == 3;
                    // Address, function, byte count and two CRC bytes make the 5; byte count 10
                    // needs 15 bytes.
                    var lengthValid = diagram[2] + commLength == diagram.Length;
                    var crcValid = CommonMethod.CRC16(diagram, diagram.Length - 2)
                     ==  BitConverter.ToInt16(new byte[] { diagram[diagram.Length - 1], diagram[diagram.Length - 2] }, 0);
                    result = (functionValid && lengthValid && crcValid) ? true : false;
                }
            }
            return result;
        }

        public byte[] GetCommandBytes(ITarget sensor)
        {
            return GetCommand(sensor.ControllerAddress, sensor.LineNumber);
        }

        public byte[] GetCommand(byte controllerAddress, int count)
        {
            byte[] buffer = new byte[] { 0x00, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            buffer[0] = controllerAddress;
            // Register count low byte: count 2 gives 12; byte 4 stays 0, so counts above 50 wrap.
            buffer[5] = (byte)(count*5+2);
            var bytes = CommonMethod.CRC16(buffer, buffer.Length - 2);
            var crc = BitConverter.GetBytes(bytes);
            // crc[1] leads, which is the CRC's high byte on a little-endian machine.
            buffer[buffer.Length - 2] = crc[1];
            buffer[buffer.Length - 1] = crc[0];
            return buffer;
        }

        public double GetConcentration(byte[] diagram, int lineNumber)
        {
            int startIndex = 7 + (lineNumber - 1) * 2 * 5;
            // A start beyond the reply's length gives 0.
            if(startIndex-1>=diagram.Length)
                return 0;
            return diagram[startIndex] * 256 + diagram[startIndex + 1];
        }

        public string GetState(byte[] diagram, int lineNumber)
        {
            int startIndex = 15 + (lineNumber - 1) * 2 * 5;
            if (diagram[startIndex + 1] == 0)
                return "正常";
            return "传感器错误";
        }

        public byte[] GetCommand(byte controllerAddress, byte lineNumber)
        {
            byte b = (byte)(2 + (lineNumber - 1) * 5);
            byte[] buffer = new byte[] { 0x00, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            buffer[0] = controllerAddress;
            buffer[3] = b;
            buffer[5] = 1;
            var bytes = CommonMethod.CRC16(buffer, 6);
            var crc = BitConverter.GetBytes(bytes);
            buffer[6] = crc[1];
            buffer[7] = crc[0];
            return buffer;
        }
        #endregion
    }
}
