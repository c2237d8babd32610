using System;

namespace Gather.ZenraVik
{
	/// <summary>
	/// DAM3058F通信协议类
	/// </summary>
	public class DAM3058FProtocol : IProtocol, ILineNumber
	{
		/// <summary>
		/// 报文有效长度
		/// </summary>
		private const int ValidDataLength = 37;

		/// <summary>
		/// 协议名称
		/// </summary>
		public const string ProtocolName = "DAM3058F";

		#region IProtocol 成员
		/// <summary>
		/// 协议名称
		/// </summary>
		public string Name { get { return ProtocolName; } }

		/// <summary>
		/// 获取命令字节
		/// </summary>
		/// <param name="sensor">传感器</param>
		/// <returns></returns>
		public byte[] GetCommandBytes(ITarget sensor) { return GetCommandBytes(sensor.ControllerAddress); }

		/// <summary>
		/// 获取命令字节
		/// </summary>
		/// <param name="controllerAddress">控制器地址</param>
		/// <returns></returns>
		public byte[] GetCommandBytes(byte controllerAddress)
		{
			// Frame is the address, function 0x04, start register 0x0100 and count 0x0010,
			// followed by two CRC bytes.
			var bytes = new byte[] { 0x00, 0x04, 0x01, 0x00, 0x00, 0x10, 0x00, 0x00 };

			bytes[0] = controllerAddress;
			// CRC covers the first six bytes; the CRC16 return value's bytes are written in
			// reversed order, high byte first.
			var crc = CommonMethod.CRC16(bytes, 6);
			var bCrc = BitConverter.GetBytes(crc);
			bytes[6] = bCrc[1];
			bytes[7] = bCrc[0];
			return bytes;
		}

		/// <summary>
		/// 判断一个字节数组是否为有效数据
		/// </summary>
		/// <returns></returns>
		public bool IsValidResponse(byte[] diagram)
		{
			if (diagram.Length < 3)
			{
				return false;
			}
			// Only the function 0x04 and the byte count 0x20 (32 data bytes) are checked. The CRC
			// is not verified.
			return diagram[1] == 0x04 && diagram[2] == 0x20;
		}
		#endregion

		#region IDAM3058FProtocol 成员
		/// <summary>
		/// 获取浓度
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <param name="lineNumber">线路号</param>
		/// <param name="low">传感器量程下限</param>
		/// <param name="high">传感器量程上限</param>
		/// <returns></returns>
		public double GetConcentration(byte[] diagram, int lineNumber, double low, double high)
		{
			const int firstChannelPos = 3;
			// The first channel starts at byte 3 and each line is 4 bytes apart; for example line
			// 2 starts at byte 7. LineNumber is expected to be 1 or more.
			var pos = firstChannelPos + ((lineNumber - 1) * 4);
			// A frame too short for this line yields 0 instead of throwing.
			if (pos + 1 >= diagram.Length)
			{
				return 0;
			}
			// The 16-bit raw value is scaled linearly across [low, high]; for example raw 32768
			// with a range of 0 to 100 gives about 50.00.
			var value = low + ((diagram[pos] * 256 + diagram[pos + 1]) / 65535.0 * (high - low));
			return Math.Round(value, 2);
		}
		#endregion
	}
}
