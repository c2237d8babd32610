/*
 * Builds and checks Modbus function-3 frames and decodes four-register-per-line block replies,
 * with the same layout as MSA8020Protocol except that the block read starts at register 0. The
 * gatherer uses the int GetCommand overload; GetCommandBytes reaches the byte overload for a
 * single register.
 */
using System;
using System.Text;
using System.Timers;

namespace Gather.MSA
{
    public class MSA8020_1Protocol : IProtocol, ILineNumber
    {
        public const string ProtocolName = "MSA8020_1 Modbus";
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
                    // Address, function, byte count and two CRC bytes make up the 5; e.g. byte
                    // count 8 needs 13 bytes.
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
            // Register count low byte: count 2 gives 10; byte 4 stays 0, so counts above 63 wrap.
            buffer[5] = (byte)(count * 4 + 2);
            var bytes = CommonMethod.CRC16(buffer, buffer.Length - 2);
            var crc = BitConverter.GetBytes(bytes);
            // On a little-endian machine crc[1] is the high byte, which goes out first.
            buffer[buffer.Length - 2] = crc[1];
            buffer[buffer.Length - 1] = crc[0];
            return buffer;
        }

        public double GetConcentration(byte[] diagram, int lineNumber)
        {
            int startIndex = 7 + (lineNumber - 1) * 2 * 4;
            // A start past the reply's length yields 0.
            if(startIndex-1>=diagram.Length)
                return 0;
            return diagram[startIndex] * 256 + diagram[startIndex + 1];
        }

        public string GetState(byte[] diagram, int lineNumber)
        {
            int startIndex = 13 + (lineNumber - 1) * 2 * 4;
            if (diagram[startIndex + 1] == 0)
                return "正常";
            return "传感器错误";
        }

        public byte[] GetCommand(byte controllerAddress, byte lineNumber)
        {
            byte b = (byte)(2 + (lineNumber - 1) * 4);
            byte[] buffer = new byte[] { 0x00, 0x03, 0x00, b, 0x00, 0x01, 0x00, 0x00 };
            buffer[0] = controllerAddress;
            var bytes = CommonMethod.CRC16(buffer, 6);
            var crc = BitConverter.GetBytes(bytes);
            buffer[6] = crc[1];
            buffer[7] = crc[0];
            return buffer;
        }
        #endregion
    }
}
