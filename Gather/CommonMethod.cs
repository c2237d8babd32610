/*
 * Computes the Modbus RTU CRC16 over the first bytes of a frame, and turns TC200 gas, unit and
 * status codes into display text. Each lookup tries a fixed table and falls back to a string, so
 * an unknown code never throws.
 */
using System.Collections.Generic;

namespace Gather
{
    /// <summary>
    /// 协议共用方法：Modbus CRC校验，TC200系列的气体、单位和状态代码
    /// </summary>
    internal static class CommonMethod
    {
        /// <summary>
        /// TC200单位代码
        /// </summary>
        private static readonly Dictionary<byte, string> units = new Dictionary<byte, string>()
        {
            {1,"%LEL"},{2,"%VOL"},{3,"PPM"}
        };

        /// <summary>
        /// TC200状态代码（4到6为报警），文字与Dictionaries.StateDictionary一致
        /// </summary>
        private static readonly Dictionary<int, string> states = new Dictionary<int, string>()
        {
            {0,"预热"},{1,"正常"},{3,"传感器错误"},{4,"预警"},
            {5,"低报"},{6,"高报"},{7,"通讯故障"},{8,"超量程"},{9,"待校准"}
        };

        /// <summary>
        /// Modbus RTU CRC16（多项式0xA001，初值0xFFFF）。高低字节交换后返回，
        /// 调用方先发送GetBytes结果的[1]，再发送[0]，即先低后高。
        /// </summary>
        /// <param name="data">报文</param>
        /// <param name="count">参与校验的字节数</param>
        /// <returns></returns>
        public static short CRC16(byte[] data, int count)
        {
            // Only the first count bytes are read, so count must not exceed data.Length. A count
            // of 0 leaves 0xFFFF, which the swap keeps, so the result is -1.
            ushort crc = 0xffff;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    // Bits are taken lowest first: when the low bit is set, it shifts out and the
                    // reflected polynomial is folded in.
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xa001) : (ushort)(crc >> 1);
                }
            }
            // The shift widens to int and the cast keeps the low 16 bits. For example, crc 0x1234
            // becomes 0x123412, which is kept as 0x3412.
            return (short)((crc << 8) | (crc >> 8));
        }

        /// <summary>
        /// 获取气体名称，代码即Dictionaries.GasNameDictionary的键
        /// </summary>
        /// <param name="code">气体代码</param>
        /// <returns></returns>
        public static string GetGasName(byte code)
        {
            string name;
            return Dictionaries.GasNameDictionary.TryGetValue(code, out name) ? name : "未知";
        }

        /// <summary>
        /// 获取TC200单位名称
        /// </summary>
        /// <param name="code">单位代码</param>
        /// <returns></returns>
        public static string GetUnitName_TC200(byte code)
        {
            string name;
            // Unlike the other lookups, this fallback carries the code: 7 gives 未知单位，7.
            return units.TryGetValue(code, out name) ? name : "未知单位，" + code;
        }

        /// <summary>
        /// 获取TC200状态
        /// </summary>
        /// <param name="code">状态代码</param>
        /// <returns></returns>
        public static string GetStatus_TC200(int code)
        {
            string name;
            return states.TryGetValue(code, out name) ? name : "未知";
        }
    }
}
