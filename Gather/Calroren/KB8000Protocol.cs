/*
 * Builds the KB8000 poll frame and decodes the 16-byte reply. IsValidResponse checks the 0xff
 * header and the checksum in byte 15. The readers then pull concentration, state, unit and gas
 * name from fixed offsets without checking length, so they rely on a frame that has already passed
 * IsValidResponse. Byte 8 feeds both the unit (its top two bits) and the gas name (its low six
 * bits).
 */
using System;
using System.Linq;

namespace Gather.Calroren
{
	/// <summary>
	/// KB8000通信协议类
	/// </summary>
	internal class KB8000Protocol : IProtocol
	{
		/// <summary>
		/// 协议名称
		/// </summary>
		public const string ProtocolName = "KB8000";

		/// <summary>
		/// 响应报头长度
		/// </summary>
		private const int ResponseLength = 16;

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
		public byte[] GetCommandBytes(ITarget sensor) { return GetCommand(sensor.ControllerAddress); }

		#endregion

		#region IController 成员

		/// <summary>
		/// 通过控制器51单片机的RS485地址获取命令字节
		/// </summary>
		/// <param name="rs485Address">RS485地址</param>
		/// <returns></returns>
		public byte[] GetCommand(byte rs485Address)
		{
			// The last byte makes bytes 1 to 5 sum to zero modulo 256. Bytes 1 to 4 sum to the
			// address plus 1, and the cast keeps only the low byte, so address 0xff gives a sum of
			// 256 and a check byte of 0x00.
			var command = new byte[]
			{
				0xff,
				0x00,
				0x00,
				rs485Address,
				0x1,
				(byte)(~(rs485Address + 1) + 1)
			};// 0xff,0x00,0x00,0x02,0x01,0xfd  rs485Address为目标地址，应为0x02，校验码：将前五个数值相加，得到的余数取反(补码+1= 反码)0x03，不进位，去0xfd       
			return command;
		}
		/// <summary>
		/// 判断一个字节数组是否为有效数据
		/// </summary>
		/// <returns></returns>
		public bool IsValidResponse(byte[] diagram)
		{
			// The length test runs first so that indexes 0 and 15 exist. Skip(1).Take(14) sums
			// bytes 1 to 14 as an int, and only the low byte of its negation is compared, so any
			// bytes after 15 are ignored.
			return diagram.Length >= ResponseLength && diagram[0] == 0xff && (byte)(~diagram.Skip(1).Take(14).Sum(i => i) + 1) == diagram[15];
		}
		/// <summary>
		/// 获取浓度
		/// </summary>
		/// <returns></returns>
		public double GetConcentration(byte[] diagram)
		{
			// This is a big-endian 16-bit raw count with no scaling: bytes 0x01 and 0x2c give 300.
			return diagram[6] * 256 + diagram[7];
		}
		/// <summary>
		/// 获取状态
		/// </summary>
		/// <returns></returns>
		public string GetState(byte[] diagram)
		{
			var value = diagram[5];
			// State codes 0 and 1 both map to normal; an unlisted code returns its decimal value
			// appended to the text.
			switch (value)
			{
				case 0: return "正常";
				case 1: return "正常";
				case 2: return "EPROM故障";
				case 3: return "数据校验故障";
				case 4: return "传感器错误";
				case 5: return "低报";
				case 6: return "高报";
				case 7: return "通讯故障";
				case 8: return "满量程";
				default: return "未知状态," + value;
			}
		}
		/// <summary>
		/// 获取单位
		/// </summary>
		/// <returns></returns>
		public string GetUnit(byte[] diagram)
		{
			//所测气体的单位，53表示000110101b，则表示首位为0表示非百分比，单位由接下来的两位表示，00表示LEL%，01表示vol%，10表示ppm
			var value = diagram[8];

			// The unit is the top two of the byte's eight bits (the gas is the low six), so the shift
			// is 8 - 2; 53 is 00110101b, which gives 00, LEL.
			const int byteBits = 8;
			const int unitBits = 2;
			var step = byteBits - unitBits;
			// Shifting a byte right by 6 leaves 0 to 3, so only code 3 reaches the default, which
			// appends the whole byte: 0xc1 gives code 3 and text ending in 193.
			var unitCode = value >> step;
			switch (unitCode)
			{
				case 0: return "LEL";
				case 1: return "VOL";
				case 2: return "PPM";
				default: return "未知单位，" + value;
			}
		}
		/// <summary>
		/// 获取气体名称
		/// </summary>
		/// <returns></returns>
		public string GetGasName(byte[] diagram)
		{
			// 63 所测气体的类型 ，63表示00111111b，则表示气体类型是由最后6位组成 110101
			var value = diagram[8] & 0x3f;
			// Masking with 0x3f leaves 0 to 63, so byte 0x41 reads as gas code 1 with its unit
			// bits dropped; code 0 has no case and falls to the default.
			switch (value)
			{
				case 1: return "甲烷";
				case 2: return "氨气";
				case 3: return "硫化氢";
				case 4: return "一氧化碳";
				case 5: return "氧气";
				case 6: return "氢气";
				case 7: return "乙烷";
				case 8: return "乙烯";
				case 9: return "乙炔";
				case 10: return "丙烷";
				case 11: return "丙烯";
				case 12: return "丁烷";
				case 13: return "丁烯";
				case 14: return "丁二烯";
				case 15: return "轻油";
				case 16: return "重油";
				case 17: return "汽油";
				case 18: return "柴油";
				case 19: return "煤油";
				case 20: return "甲醇";
				case 21: return "乙醇";
				case 22: return "异丙醇";
				case 23: return "甲醛";
				case 24: return "丁醛";
				case 25: return "丙酮";
				case 26: return "丁酮";
				case 27: return "苯";
				case 28: return "甲苯";
				case 29: return "二甲苯";
				case 30: return "苯乙烯";
				case 31: return "苯酚";
				case 32: return "乙醚";
				case 33: return "二甲醚";
				case 34: return "石油醚";
				case 35: return "二甲胺";
				case 36: return "三甲胺";
				case 37: return "甲酰胺";
				case 38: return "四氢呋喃";
				case 39: return "醋酸乙酯";
				case 40: return "氯代甲苯";
				case 41: return "环氧乙烷";
				case 42: return "臭氧";
				case 43: return "二氧化硫";
				case 44: return "二氧化氮";
				case 45: return "一氧化氮";
				case 46: return "氯化氢";
				case 47: return "氰化氢";
				case 48: return "二氧化碳";
				case 49: return "氯气";
				case 50: return "可燃气体";
				case 51: return "丙稀腈";
				case 52: return "氟化氢";
				case 53: return "磷化氢";
				case 54: return "自定义1";
				case 55: return "自定义2";
				case 56: return "自定义3";
				case 57: return "自定义4";
				case 58: return "自定义5";
				case 59: return "醛类";
				case 60: return "脂类";
				case 61: return "苯类";
				case 62: return "烯类";
				case 63: return "酚类";
				case 64: return "烃类";
				case 65: return "烷类";
				default: return "未知气体，" + value;
			}
		}

		#endregion
	}
}
