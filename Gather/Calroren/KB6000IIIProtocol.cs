/*
 * Builds Modbus read requests (function 0x03) for one sensor line on a KB6000III controller and
 * reads concentration, gas, unit, state and address from fixed positions in the reply. Each line
 * has its own 11-register block, so the request start address depends on the target's line number.
 * Replies are checked only for function code and length, and the trailing CRC is not compared.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Transmission;

namespace Gather.Calroren
{
    public class KB6000IIIProtocol : IProtocol, ILineNumber
    {
        private const int AddressIndex = 4;
        private const int StateIndex = 14;
        public const string ProtocolName = "KB6000III";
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
                    // Byte 2 counts the data bytes, and the address, function, count byte and two
                    // CRC bytes add five, so 22 data bytes mean a 27-byte frame.
                    var lengthValid = diagram[2] + dataIndex == diagram.Length;
                    isValid = functionValid && lengthValid;
                }
            }
            return isValid;
        }

        public byte[] GetCountCommand(byte controllerAddress)
        {
            byte[] result = new byte[] { 
                controllerAddress, 
                0x03,
                0,0,
                0,1,
                0,0,
            };
            byte[] crcBytes = BitConverter.GetBytes(CommonMethod.CRC16(result, 6));
            // GetBytes element 1 is written first, which on a little-endian host places the CRC
            // high byte ahead of the low byte.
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

        public byte[] GetCommand(byte controllerAddress, byte lineNumber)
        {
            short address = (short)(500+(lineNumber - 1) * 11);
            byte[] bytes = BitConverter.GetBytes(address);
            byte[] result = new byte[] { 
                controllerAddress, 
                0x03,
                bytes[1],bytes[0],
                0,0x0B,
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
                // Bytes 7 and 8 form a big-endian signed raw value whichever byte order the host
                // uses.
                dataValue = BitConverter.ToInt16(new byte[] { diagram[8], diagram[7] }, 0);
            }
            byte fraction = diagram[12];
            // Byte 12 gives the number of decimal places: raw 1234 with 3 gives 1.234.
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
                // Codes outside the table return text that includes the code instead of failing.
                return string.Format("未知状态{0}", valueCode);
            }
        }
    }
}
