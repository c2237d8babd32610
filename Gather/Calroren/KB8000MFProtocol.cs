/*
 * Builds Modbus function 0x03 read requests for KB8000MF controllers and decodes sensor records
 * from the replies. A gather sends GetPageCommand for a run of consecutive line numbers, then
 * calls GetConcentration, GetState and GetUnit once for each position i in that run. Each of these
 * reads record i at an offset of 4 * i from the first data byte at index 3. Codes become text
 * through static tables, and codes missing from a table come back as text carrying the number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Transmission;

namespace Gather.Calroren
{
    /// <summary>
    /// Each sensor takes two registers, four bytes, from register 10, and one read can cover
    /// several consecutive sensors.
    /// </summary>
    public class KB8000MFProtocol : IProtocol, ILineNumber
    {
        public const string ProtocolName = "KB8000MF";
        public string Name
        {
            get { return ProtocolName; }
        }

        /// <summary>
        /// Byte 2 of a reply is the data byte count, and IsValidResponse requires it to equal the
        /// total length minus five.
        /// </summary>
        private const int DataLengthIndex = 2;
        private const int ConcentrationIndex = 3;
        /// <summary>
        /// UnitIndex and FractionIndex name the same byte, because GetUnit takes its high nibble
        /// and GetConcentration takes its low nibble, so the two must stay equal.
        /// </summary>
        private const int UnitIndex = 5;
        private const int FractionIndex = 5;
        /// <summary>
        /// The state code is the last byte of the first four-byte record; record i uses 6 + 4 * i,
        /// so sensor 2 reads byte 14.
        /// </summary>
        private const int StateIndex = 6;

        /// <summary>
        /// GetUnit looks this table up with the high nibble, so only 1 to 3 give a name and 0 or 4
        /// to 15 give the unknown-code text.
        /// </summary>
        static Dictionary<byte, string> units = new Dictionary<byte, string>()
        {
            {1,"%LEL"},{2,"%VOL"},{3,"PPM"}
        };
        static Dictionary<byte, string> states = new Dictionary<byte, string>()
        {
            {0,"预热"},{1,"正常"},{2,"数据错误"},{3,"传感器错误"},{4,"预警"},
            {5,"低报"},{6,"高报"},{7,"通讯故障"},{8,"超量程"},{9,"待校准"}
        };
        static Dictionary<byte, string> gases = new Dictionary<byte, string>()
        {
            {1,"甲烷"},{2,"氨气"},{3,"硫化氢"},{4,"一氧化碳"},{5,"氧气"},{6,"氢气"},{0x31,"氯气"},{0x32,"可燃气体"}
        };
        private const int RegCount = 2;
        private const int offsetData = 4;
        private const int StartAddress = 10; // KB8000MF 传感器存储数据起始地址

        public byte[] GetCountCommand(byte controllerAddress)
        {
            byte[] result = new byte[] { 
                controllerAddress, 
                0x03,
                0, 0,
                0,1,
                0,0,
            };
            // The CRC covers the first six bytes, and its BitConverter bytes are written in
            // reverse, so on a little-endian host the high byte comes first.
            byte[] crcBytes = BitConverter.GetBytes(CommonMethod.CRC16(result, 6));
            result[6] = crcBytes[1];
            result[7] = crcBytes[0];
            return result;
        }

        /// <summary>
        /// Byte 4 is the low byte of the single register in the count reply, after address,
        /// function, byte count and the high byte.
        /// </summary>
        public byte GetSensorCount(byte[] diagram)
        {
            return diagram[4];
        }

        public byte[] GetCommandBytes(ITarget sensor)
        {
            return GetCommand(sensor.ControllerAddress, sensor.LineNumber);
        }

        public byte[] GetPageCommand(byte controllerAddress, byte sensorAddress, int count)
        {
            // Sensor 1 starts at register 10 and sensor 4 at 10 + 3 * 2 = 16; the register count
            // is twice the sensor count.
            short readAddres = (short)(StartAddress + (sensorAddress - 1) * RegCount);
            var startAdressBytes = BitConverter.GetBytes(readAddres);
            // Only the low two bytes of this int are sent, high first, so a register count above
            // 65535 loses its upper bits. A page of 10 sends 0 and 20, and the reply then carries
            // 40 data bytes, 45 bytes in all.
            var readCountBytes = BitConverter.GetBytes(count * RegCount);
            byte[] diagram = new byte[] {
                controllerAddress,
                0x03,
                startAdressBytes[1],startAdressBytes[0],
                readCountBytes[1],readCountBytes[0],
                0,0                 
            };

            var crc = CommonMethod.CRC16(diagram, diagram.Length - 2);
            var crcBytes = BitConverter.GetBytes(crc);
            diagram[diagram.Length - 2] = crcBytes[1];
            diagram[diagram.Length - 1] = crcBytes[0];

            return diagram;
        }

        public byte[] GetCommand(byte controllerAddress, byte sensorAddress)
        {
            // Reads six registers starting at this sensor's two-register slot.
            short readAddres = (short)(StartAddress + (sensorAddress - 1) * RegCount);
            var bytes = BitConverter.GetBytes(readAddres);
            byte[] diagram = new byte[] {
                controllerAddress,
                0x03,
                bytes[1],bytes[0], // 把主机对传感器个数的请求诊断修改为读一个传感器的数据
                0,0x06,            // 读写的端口数量
                0,0                // CRC16，两字节
            };

            var crc = CommonMethod.CRC16(diagram, diagram.Length - 2);
            var crcBytes = BitConverter.GetBytes(crc);
            diagram[diagram.Length - 2] = crcBytes[1];
            diagram[diagram.Length - 1] = crcBytes[0];

            return diagram;
        }

        /// <summary>
        /// Checks only the function code and byte count; a CRC error goes unnoticed.
        /// </summary>
        public bool IsValidResponse(byte[] diagram)
        {
            bool isValid = false;
            if (diagram != null)
            {
                int dataIndex = 5;
                // The five bytes are address, function, byte count and two CRC bytes, so a 45-byte
                // reply with byte 2 equal to 40 passes, while null or anything of five bytes or
                // fewer fails.
                if (diagram.Length > dataIndex)
                {
                    var functionValid = diagram[1] == 0x03;
                    var lengthValid = diagram[DataLengthIndex] + dataIndex == diagram.Length;
                    isValid = functionValid && lengthValid;
                }
            }
            return isValid;
        }

        /// <summary>
        /// The high nibble of byte 5 in each four-byte sensor record holds the unit code; sensor 2
        /// reads byte 9.
        /// </summary>
        public string GetUnit(byte[] diagram, int sensorIndex)
        {
            // Shifting right by four keeps the high nibble, so byte 0x21 gives code 2, which is
            // %VOL.
            var unitCode = (byte)(diagram[UnitIndex + 4 * sensorIndex] >> 4); // 单位
            if (units.ContainsKey(unitCode))
            {
                return units[unitCode];
            }
            else
            {
                return string.Format("未知代码{0}", unitCode);
            }
        }

        public string GetState(byte[] diagram, int sensorIndex)
        {
            return GetValue(diagram, StateIndex + 4 * sensorIndex, states);
        }

        /// <summary>
        /// Bytes 3 and 4 of each record are read high byte first, divided by ten to the power in
        /// the low nibble of byte 5; raw 250 with nibble 1 gives 25.0.
        /// </summary>
        public virtual double GetConcentration(byte[] diagram, int sensorIndex)
        {
            short dataValue = 0;
            // The bytes are swapped only on little-endian hosts, so the pair is always read as a
            // big-endian signed value; the bytes 0xFF 0xF6 give -10.
            if (!BitConverter.IsLittleEndian)
            {
                dataValue = BitConverter.ToInt16(new byte[] { diagram[3 + 4 * sensorIndex], diagram[4 + 4 * sensorIndex] }, 0);
            }
            else
            {
                dataValue = BitConverter.ToInt16(new byte[] { diagram[4 + 4 * sensorIndex], diagram[3 + 4 * sensorIndex] }, 0);
            }
            // Masking with 0xF limits the divisor to 10^0 through 10^15.
            return (1.0 * dataValue) / Math.Pow(10, diagram[FractionIndex + 4 * sensorIndex] & 0xF); // 精度
        }
        protected static string GetValue(byte[] diagram, int index, Dictionary<byte, string> source)
        {
            var valueCode = diagram[index];
            if (source.ContainsKey(valueCode))
            {
                return source[valueCode];
            }
            else
            {
                return string.Format("未知代码{0}", valueCode);
            }
        }
    }
}
