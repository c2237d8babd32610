/*
 * Builds eight-byte Modbus read requests (function 0x03) for a KB2160 controller and reads values
 * from fixed byte positions in the reply frame. A caller checks a reply with IsValidResponse
 * before passing it to the Get methods. Those methods index the array directly and do no bounds
 * checks of their own.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Gather.Calroren
{
    public class KB2160ModbusProtocol : IProtocol
    {
        private const int AddressIndex = 4;
        private const int StateIndex = 14;
        public const string ProtocolName = "KB2160Modbus";
        public string Name
        {
            get { return ProtocolName; }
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
                    // Byte 2 is the data byte count, and the address, function, count and two CRC
                    // bytes add five more, so 22 data bytes must make a 27-byte frame.
                    var lengthValid = diagram[2] + dataIndex == diagram.Length;
                    // The received CRC is rebuilt from the last two bytes, with the earlier byte
                    // as the high byte on a little-endian host. This matches the order in which
                    // the request builders write it.
                    var crcValid = CommonMethod.CRC16(diagram, diagram.Length - 2)
                        == BitConverter.ToInt16(new byte[] { diagram[diagram.Length - 1], diagram[diagram.Length - 2] }, 0);
                    isValid = functionValid && lengthValid && crcValid;
                }
            }
            return isValid;
        }

        public byte[] GetCountCommand(byte controllerAddress)
        {
            byte[] result = new byte[] { 
                controllerAddress, 
                0x03,
                0, 0,
                0,1,
                0,0,
            };
            // GetBytes element 1 is written first, which on a little-endian host puts the CRC high
            // byte ahead of the low byte.
            byte[] crcBytes = BitConverter.GetBytes(CommonMethod.CRC16(result, 6));
            result[6] = crcBytes[1];
            result[7] = crcBytes[0];
            return result;
        }

        public byte GetSensorCount(byte[] diagram)
        {
            // Byte 4 is the low byte of the first register in the reply, so this count never
            // exceeds 255.
            return diagram[4];
        }

        public byte[] GetCommandBytes(ITarget sensor)
        {
            return GetCommand(sensor.ControllerAddress);
        }

        public byte[] GetCommand(byte controllerAddress)
        {
            // On a little-endian host bytes[1], bytes[0] give 0x01, 0xF4, so the request reads 11
            // registers from 500. No line-number offset is applied.
            byte[] bytes = BitConverter.GetBytes(500);
            byte[] result = new byte[] { 
                controllerAddress, 
                0x03,
                bytes[1], bytes[0],
                0,11,
                0,0
            };
            byte[] crcBytes = BitConverter.GetBytes(CommonMethod.CRC16(result, 6));
            result[6] = crcBytes[1];
            result[7] = crcBytes[0];
            return result;
        }

        public int GetAddress(byte[] diagram)
        {
            return Convert.ToInt32(diagram[AddressIndex]);
        }

        public string GetGas(byte[] diagram)
        {
            return CommonMethod.GetGasName(diagram[6]);
        }

        public double GetConcentration(byte[] diagram)
        {
            short dataValue = 0;
            if (!BitConverter.IsLittleEndian)
            {
                dataValue = BitConverter.ToInt16(new byte[] { diagram[7], diagram[8] }, 0);
            }
            else
            {
                // Bytes 7 and 8 are read as a big-endian signed value, and the swap keeps the
                // result the same on either host byte order.
                dataValue = BitConverter.ToInt16(new byte[] { diagram[8], diagram[7] }, 0);
            }
            byte fraction = diagram[12];
            // Byte 12 is the number of decimal places: raw 500 with fraction 2 gives 5.
            return dataValue * Math.Pow(10, -fraction);
        }

        public string GetUnit(byte[] diagram)
        {
            var unitCode = diagram[10];
            return CommonMethod.GetUnitName_TC200(unitCode);
        }

        static Dictionary<byte, string> states = new Dictionary<byte, string>()
        {
            {0,"预热"},{1,"正常"},{2,"数据错误"},{3,"传感器错误"},{4,"预警"},
            {5,"低报"},{6,"高报"},{7,"访问故障"},{8,"超量程"},{9,"需要标定"},
            {10,"超时"},{11,"STE报警"},{12,"SWA报警"},{15,"通讯故障"},
        };
        public string GetState(byte[] diagram)
        {
            byte valueCode = diagram[StateIndex];
            if (states.ContainsKey(valueCode))
            {
                return states[valueCode];
            }
            else
            {
                // Codes not in the table, such as 13, return text containing the number instead of
                // throwing.
                return string.Format("未知状态{0}", valueCode);
            }
        }
    }
}
