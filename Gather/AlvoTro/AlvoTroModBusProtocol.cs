/*
 * Builds Modbus read requests for three registers starting at register 0 and decodes the replies.
 * IsValidResponse screens incoming frames for GatherBase.OnNext, and GetCommand frames the
 * request. GetAddress, GetType and GetConcentration read the three 16-bit registers at bytes 3–4,
 * 5–6 and 7–8 of an accepted reply.
 */
using System;
using System.Text;

namespace Gather.AlvoTro
{
    /// <summary>
    /// Modbus协议
    /// </summary>
    public class AlvoTroModBusProtocol : IProtocol
    {
        public const string ProtocolName = "AlvoTroModbus";

        public string Name
        {
            get { return ProtocolName; }
        }

        public bool IsValidResponse(byte[] diagram)
        {
            bool result = false;
            if (diagram != null)
            {
                // 5 is the overhead around the data (address, function, byte count and two CRC
                // bytes); a three-register reply has byte count 6 and length 11.
                int lengthIndex = 5;
                if (diagram.Length > lengthIndex)
                {
                    bool head = diagram[1] == 0x03;
                    bool length = (diagram[2] + lengthIndex) == diagram.Length;
                    // The CRC over all but the last two bytes is compared with those two bytes
                    // read as a 16-bit value, with the second-to-last byte as the high byte on a
                    // little-endian host; this is the order GetCommand writes.
                    bool checkCode = CommonMethod.CRC16(diagram, diagram.Length - 2) == BitConverter.ToInt16(new Byte[] { diagram[diagram.Length - 1], diagram[diagram.Length - 2] }, 0);
                    result = (!head || !length) ? false : checkCode;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取发送命令集
        /// </summary>
        /// <param name="sensor"></param>
        /// <returns></returns>
        public byte[] GetCommandBytes(ITarget sensor)
        {
            return GetCommand(sensor.ControllerAddress);
        }

        public byte[] GetCommand(byte controllerAddress)
        {
            // Layout: address, function 0x03, start register 0x0000, register count 0x0003, then
            // two CRC slots filled below.
            byte[] diagram = new Byte[] { controllerAddress, 0x03, 0x00, 0x00, 0x00, 0x03, 0x00, 0x00 };
            byte[] checkCode = BitConverter.GetBytes(CommonMethod.CRC16(diagram, 6));
            // The CRC covers the first six bytes; writing checkCode[1] first puts the high byte
            // before the low byte on a little-endian host.
            diagram[6] = checkCode[1];
            diagram[7] = checkCode[0];
            return diagram;
        }

        public int GetAddress(byte[] diagram)
        {
            short value = 0;

            // Both branches read the register big-endian whatever the host's byte order; for
            // example, bytes 0x01, 0x2C give 300.
            if (!BitConverter.IsLittleEndian)
            {
                value = BitConverter.ToInt16(new byte[] { diagram[3], diagram[4] }, 0);
            }
            else
            {
                value = BitConverter.ToInt16(new byte[] { diagram[4], diagram[3] }, 0);

            }

            return value;

        }

        public int GetType(byte[] diagram)
        {

            short value = 0;

            if (!BitConverter.IsLittleEndian)
            {
                value = BitConverter.ToInt16(new byte[] { diagram[5], diagram[6] }, 0);
            }
            else
            {
                value = BitConverter.ToInt16(new byte[] { diagram[6], diagram[5] }, 0);

            }

            return value;

        }

        /// <summary>
        /// Bytes 7..8 hold a signed 16-bit raw reading; type 1 has two decimals, type 2 one, any
        /// other type is returned as raw.
        /// </summary>
        public double GetConcentration(byte[] diagram, int type)
        {
            // Example: bytes 0x04, 0xD2 give raw 1234, so type 1 returns 12.34 and type 2 returns
            // 123.4; bytes 0xFF, 0xFF give -1 because the value is signed.
            short value = 0;

            if (!BitConverter.IsLittleEndian)
            {
                value = BitConverter.ToInt16(new byte[] { diagram[7], diagram[8] }, 0);
            }
            else
            {
                value = BitConverter.ToInt16(new byte[] { diagram[8], diagram[7] }, 0);

            }

            switch (type)
            {
                case 1:
                    return value / 100.0;
                case 2:
                    return value / 10.0;
            }

            return value;
        }
    }



}
