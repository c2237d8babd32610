/*
 * Builds and checks Modbus function-3 read frames for a controller whose lines each take four
 * registers, and decodes one line's concentration and state from a block reply. The gatherer calls
 * the int GetCommand overload for block reads, while GetCommandBytes reaches the byte overload for
 * a single register.
 */
using System;
using System.Text;
using System.Timers;

namespace Gather.MSA
{
    public class MSA8020Protocol : IProtocol, ILineNumber
    {
        public const string ProtocolName = "MSA8020 Modbus";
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
                // Five bytes besides the data: address, function, byte count and two CRC bytes;
                // e.g. byte count 16 needs a 21-byte reply.
                int commLength = 5;
                if (diagram.Length > commLength)
                {
                    var functionValid = diagram[1] == 3;
                    var lengthValid = diagram[2] + commLength == diagram.Length;
                    // ToInt16 over the reversed last two bytes reads the second-last byte as the
                    // high byte on little-endian machines.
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
            byte[] buffer = new byte[] { 0x00, 0x03, 0x9c, 0x41, 0x00, 0x00, 0x00, 0x00 };
            buffer[0] = controllerAddress;
            // Low byte of the register count: count 3 gives 14; the high byte stays 0, so counts
            // above 63 wrap.
            buffer[5] = (byte)(count * 4 + 2);
            var bytes = CommonMethod.CRC16(buffer, buffer.Length - 2);
            var crc = BitConverter.GetBytes(bytes);
            // crc[1] is written first, so on a little-endian machine the CRC's high byte precedes
            // its low byte.
            buffer[buffer.Length - 2] = crc[1];
            buffer[buffer.Length - 1] = crc[0];
            return buffer;
        }

        public double GetConcentration(byte[] diagram, int lineNumber)
        {
            int startIndex = 7 + (lineNumber - 1) * 2 * 4;
            // Returns 0 when startIndex exceeds the reply length.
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
