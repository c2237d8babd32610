using System;

namespace Gather.Calroren
{
	/// <summary>
	/// TC200通信协议类
	/// </summary>
	public class TC200_RProtocol : IProtocol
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
		public const string ProtocolName = "TC200_R";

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
			var command = new byte[ValidDataLength];
			command[0] = 0xff;
			command[ControllerAddressIndex] = rs485Address;
			command[3] = 0xd0;
			// Checksum is the two's complement of bytes 1 to 7; address 2 with 0xd0 gives 0x2e.
			var p = (command[1] + command[2] + command[3] + command[4] + command[5] + command[6] + command[7]);
			command[8] = (byte)(~p + 1);
			return command;
		}

		/// <summary>
		/// 获取复位命令字节
		/// </summary>
		/// <param name="rs485Address">RS485地址</param>
		/// <returns></returns>
		public byte[] GetResetCommandBytes(byte rs485Address)
		{
			var command = new byte[ValidDataLength];
			command[0] = 0xff;
			command[ControllerAddressIndex] = rs485Address;
			command[3] = 0xd1;
			// Same as silence with code 0xd1; address 2 gives a checksum of 0x2d.
			var p = (command[1] + command[2] + command[3] + command[4] + command[5] + command[6] + command[7]);
			command[8] = (byte)(~p + 1);
			return command;
		}

		/// <summary>
		/// 判断一个字节数组是否为有效数据
		/// </summary>
		/// <returns></returns>
		public bool IsValidResponse(byte[] diagram)
		{
			var isValid = false;
			if (diagram.Length >= ValidDataLength)
			{
				// A valid frame has bytes 1 to 8 summing to zero modulo 256.
				var sum = diagram[1] + diagram[2] + diagram[3] + diagram[4] + diagram[5] + diagram[6] + diagram[7];
				var checkNumber = (byte)(~sum + 1);
				var validByte = diagram[ValidDataLength - 1];
				isValid = checkNumber == validByte;
			}

			return isValid;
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
			var status = diagram[3] & 0x1f;
			return CommonMethod.GetStatus_TC200(status);
		}

		/// <summary>
		/// 是否警报
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public bool IsAlarm(byte[] diagram)
		{
			var status = diagram[3] & 0x1f;
			return status == 0x4 || status == 0x5 || status == 0x6;
		}

		/// <summary>
		/// 获取浓度
		/// </summary>
		/// <param name="diagram">报文</param>
		/// <returns></returns>
		public virtual double GetConcentration(byte[] diagram)
		{
			var p = diagram[4] * 256 + diagram[5];
			// Bits 7 to 5 of byte 3 give the decimal places: 4, 5 and 6 mean divide by 10, 100 and
			// 1000.
			var precision = diagram[3] >> 5;
			switch (precision)
			{
				case 0x04:
					return p / 10.0;
				case 0x05:
					return p / 100.0;
				case 0x06:
					return p / 1000.0;
				default:
					return p;
			}
		}
	}
}
