/*
 * Builds single-coil read requests for one output line of a DAM3024D board and reads the coil
 * state from its reply; Dam3024DGather calls GetCommandBytes for each target and GetValue on
 * accepted frames.
 */
using System;
using System.Text;

namespace Gather.ZenraVik
{
    /// <summary>
    /// DAM3024D数字量输出板协议
    /// </summary>
    public class DAM3024DProtocol : IProtocol, Gather.ILineNumber
    {
        //写死 6
        private const int Length = 6;

        /// <summary>
        /// A reply to a one-coil read is address, function, byte count, one status byte and two CRC
        /// bytes, which makes six.
        /// </summary>
        public int DiagramLength
        {
            get { return Length; }
        }


        public const string ProtocolName = "DAM3024D";

        public string Name
        {
            get { return ProtocolName; }
        }

        /// <summary>
        /// 获取查询控制器命令集
        /// </summary>
        /// <param name="sensor"></param>
        /// <returns></returns>
        public byte[] GetCommandBytes(ITarget sensor)
        {
            return GetCommandBytes(sensor.ControllerAddress, sensor.LineNumber);
        }

        public byte[] GetCommandBytes(byte controllerAddress, byte lineNumber)
        {
            byte[] lineBytes = BitConverter.GetBytes((short)lineNumber);
            // Function 0x01 with quantity 0x0001 requests exactly one coil; the CRC over the first
            // six bytes fills the last two, high byte first as in the address.
            byte[] diagram = new byte[] { controllerAddress, 0x01, lineBytes[1], lineBytes[0], 0x00, 0x01, 0x00, 0x00 };
            byte[] checkCode = BitConverter.GetBytes(CommonMethod.CRC16(diagram, 6));
            diagram[6] = checkCode[1];
            diagram[7] = checkCode[0];
            return diagram;
        }

        /// <summary>
        /// 判断应答数据是否合规
        /// </summary>
        /// <param name="diagram"></param>
        /// <returns></returns>
        public bool IsValidResponse(byte[] diagram)
        {
            //固定长度的6
            if (diagram.Length == Length)
            {
                // Only the length is checked, so any six-byte frame passes, whatever its function
                // code or CRC.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取控制器返回的数据
        /// </summary>
        /// <param name="diagram"></param>
        /// <returns></returns>
        public byte GetValue(byte[] diagram)
        {
            // Byte 3 is the status byte after address, function and byte count; for a single coil,
            // its lowest bit holds the line state.
            return diagram[3];
        }
    }
}
