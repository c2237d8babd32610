/*
 * Builds Modbus read requests (function 0x03) for a single sensor on a KB8000 controller and
 * decodes the reply into gas, unit, state, address and concentration. Sensor blocks are DataLength
 * registers apart, starting at StartAddress. Code fields are looked up in local tables through
 * GetValue, which turns unknown codes into text holding the number. Replies are checked for
 * function code and length only, and the CRC is not compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Transmission;

namespace Gather.Calroren
{
    public class KB8000ModbusProtocol : IProtocol, ILineNumber
    {
        public const string ProtocolName = "KB8000 Modbus";
        public string Name
        {
            get { return ProtocolName; }
        }

        /// <summary>
        /// 0x1F4 is register 500. Together with DataLength 11, these fields place each sensor's
        /// block in the register map.
        /// </summary>
        private int StartAddress = 0x1F4;
        private int DataLength = 11;

        private const int DataLengthIndex = 2;
        private const int AddressIndex = 3;
        private const int GasIndex = 5;

        private const int ConcentrationIndex = 7;

        private const int UnitIndex = 9;
        private const int FractionIndex = 11;
        private const int StateIndex = 13;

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

        public byte[] GetCountCommand(byte controllerAddress)
        {
            byte[] result = new byte[] { 
                controllerAddress, 
                0x03,
                0, 0,
                0,1,
                0,0,
            };
            byte[] crcBytes = BitConverter.GetBytes(CommonMethod.CRC16(result, 6));
            result[6] = crcBytes[1];
            result[7] = crcBytes[0];
            return result;
        }

        public byte GetSensorCount(byte[] diagram)
        {
            return diagram[4];
        }

        public byte[] GetCommandBytes(ITarget sensor)
        {
            return GetCommand(sensor.ControllerAddress, sensor.LineNumber);
        }

        public byte[] GetCommand(byte controllerAddress, byte sensorAddress)
        {
            // Sensor 1 starts at 500 and sensor 2 at 511, sent as 0x01, 0xFF on a little-endian
            // host. Only six registers are requested even though blocks are 11 apart.
            short readAddres = (short)(StartAddress + (sensorAddress - 1) * DataLength);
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
            // GetBytes element 1 is written first, which on a little-endian host gives the CRC
            // high byte before the low byte.
            diagram[diagram.Length - 2] = crcBytes[1];
            diagram[diagram.Length - 1] = crcBytes[0];

            return diagram;
        }

        public bool IsValidResponse(byte[] diagram)
        {
            bool isValid = false;
            if (diagram != null)
            {
                int dataIndex = 5;
                if (diagram.Length > dataIndex)
                {
                    var functionValid = diagram[1] == 0x03;
                    // Byte 2 is the data byte count, and the header and CRC add five bytes, so 12
                    // data bytes make a 17-byte frame.
                    var lengthValid = diagram[DataLengthIndex] + dataIndex == diagram.Length;
                    isValid = functionValid && lengthValid;
                }
            }
            return isValid;
        }

        public int GetAddress(byte[] diagram)
        {
            return Convert.ToInt32(diagram[4]);
        }

        public string GetGas(byte[] diagram)
        {
            return GetValue(diagram, GasIndex, gases);
        }

        public string GetUnit(byte[] diagram)
        {
            return GetValue(diagram, UnitIndex, units);
        }

        public string GetState(byte[] diagram)
        {
            return GetValue(diagram, StateIndex, states);
        }

        public virtual double GetConcentration(byte[] diagram)
        {
            short dataValue = 0;
            if (!BitConverter.IsLittleEndian)
            {
                dataValue = BitConverter.ToInt16(new byte[] { diagram[7], diagram[8] }, 0);
            }
            else
            {
                dataValue = BitConverter.ToInt16(new byte[] { diagram[8], diagram[7] }, 0);
            }
            // Byte 12 is the decimal place count: raw 250 with 1 gives 25.0. The method is
            // virtual, so a subclass can change the scaling.
            return (1.0 * dataValue) / Math.Pow(10, diagram[12]); // 精度
        }

        protected static string GetValue(byte[] diagram, int index, Dictionary<byte, string> source)
        {
            // Each index names the first byte of a two-byte register, and the code is read from
            // the byte after it. So GasIndex 5 reads byte 6, UnitIndex 9 reads byte 10, and
            // StateIndex 13 reads byte 14.
            var valueCode = diagram[index + 1];
            if (source.ContainsKey(valueCode))
            {
                return source[valueCode];
            }
            else
            {
                // An unknown code, such as gas 7, returns text containing the code instead of
                // throwing.
                return string.Format("未知代码{0}", valueCode);
            }
        }
    }
}
