using System;

namespace Gather.Calroren
{
	/// <summary>
	/// TC200通信协议类
	/// </summary>
	public class TC200Protocol : IProtocol
	{
		/// <summary>
		/// 报文有效长度
		/// </summary>
		private const int ValidDataLength = 9;

		/// <summary>
		/// 控制器地址开始位
		/// </summary>
		public const int ControllerAddressIndex = 1;

		/// <summary>
		/// 协议名称
		/// </summary>
		public const string ProtocolName = "TC200";

		/// <summary>
		/// 协议名称
		/// </summary>
		public virtual string Name { get { return ProtocolName; } }

		/// <summary>
		/// 获取命令字节
		/// </summary>
		/// <param name="sensor">传感器</param>
		/// <returns></returns>
		public byte[] GetCommandBytes(ITarget sensor) { return GetCommandBytes(sensor.ControllerAddress); }

		/// <summary>
		/// 获取命令字节
		/// </summary>
		/// <param name="rs485Address">RS485地址</param>
		/// <returns></returns>
		public byte[] GetCommandBytes(byte rs485Address)
		{
			var command = new byte[ValidDataLength];
			command[0] = 0xff;
			command[ControllerAddressIndex] = rs485Address;
			// With every middle byte zero, the checksum reduces to the negated address, for
			// example address 0x02 gives 0xfe.
			command[ValidDataLength - 1] = (byte)(~rs485Address + 1);
			return command;
		}

		/// <summary>
		/// 获取静音命令字节
		/// </summary>
		/// <param name="rs485Address">RS485地址</param>
		/// <returns></returns>
		public byte[] GetSilenceCommandBytes(byte rs485Address)
		{
			return GetControlCommandBytes(rs485Address, 0xd0);
		}

		/// <summary>
		/// 获取复位命令字节
		/// </summary>
		/// <param name="rs485Address">RS485地址</param>
		/// <returns></returns>
		public byte[] GetResetCommandBytes(byte rs485Address)
		{
			return GetControlCommandBytes(rs485Address, 0xd1);
		}

		/// <summary>
		/// 生成带校验码的控制命令字节
		/// </summary>
		/// <param name="rs485Address">RS485地址</param>
		/// <param name="code">命令码</param>
		/// <returns></returns>
		private static byte[] GetControlCommandBytes(byte rs485Address, byte code)
		{
			var command = new byte[ValidDataLength];
			command[0] = 0xff;
			command[ControllerAddressIndex] = rs485Address;
			command[3] = code;
			var sum = 0;
			// Bytes 1 to 7 are summed, leaving out the 0xff header and the checksum byte itself;
			// for address 2 and code 0xd0 the sum is 0xd2 and the checksum is 0x2e.
			for (var k = 1; k < ValidDataLength - 1; k++)
			{
				sum += command[k];
			}
			command[ValidDataLength - 1] = (byte)(~sum + 1);
			return command;
		}

		/// <summary>
		/// 判断一个字节数组是否为有效数据
		/// </summary>
		/// <returns></returns>
		public bool IsValidResponse(byte[] diagram)
		{
			if (diagram.Length < ValidDataLength)
			{
				return false;
			}

			var sum = 0;
			for (var k = 1; k < ValidDataLength - 1; k++)
			{
				sum += diagram[k];
			}
			// A frame is valid when bytes 1 to 7 plus byte 8 add up to zero modulo 256. Bytes
			// beyond index 8 are ignored.
			return (byte)(~sum + 1) == diagram[ValidDataLength - 1];
		}

		/// <summary>
		/// 获取气体类型
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public string GetGas(byte[] diagram)
		{
			return CommonMethod.GetGasName(diagram[7]);
		}

		/// <summary>
		/// 获取RS485地址
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public int GetAddress(byte[] diagram)
		{
			// Index 2 is the address the reply reports; it is also what OnNext compares with the
			// request.
			return Convert.ToInt32(diagram[ControllerAddressIndex + 1]);
		}

		/// <summary>
		/// 获取探头单位
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public string GetUnit(byte[] diagram)
		{
			return CommonMethod.GetUnitName_TC200(diagram[6]);
		}

		/// <summary>
		/// 获取探头状态
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public string GetState(byte[] diagram)
		{
			// The low five bits of byte 3 are the status and the top three bits are the decimal
			// precision.
			return CommonMethod.GetStatus_TC200(diagram[3] & 0x1f);
		}

		/// <summary>
		/// 是否警报
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public bool IsAlarm(byte[] diagram)
		{
			var status = diagram[3] & 0x1f;
			// Status codes 4, 5 and 6 count as alarms.
			return status >= 0x4 && status <= 0x6;
		}

		/// <summary>
		/// 获取浓度
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public virtual double GetConcentration(byte[] diagram)
		{
			// Raw reading is big-endian in bytes 4 and 5. Bits 7 to 5 of byte 3 give the decimal
			// places; for example a precision of 5 turns raw 1234 into 12.34.
			var raw = diagram[4] * 256 + diagram[5];
			switch (diagram[3] >> 5)
			{
				case 0x04:
					return raw / 10.0;
				case 0x05:
					return raw / 100.0;
				case 0x06:
					return raw / 1000.0;
				default:
					return raw;
			}
		}
	}
}
