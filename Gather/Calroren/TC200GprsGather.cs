/*
 * Receives TC200 readings pushed as ASCII text instead of polling for them, since SendReceive only
 * marks the gatherer running. OnNext splits each message on commas and carriage returns and parses
 * every field as a decimal byte. Frames of at least 9 values are reported for the first target
 * whose controller address equals value 2.
 */
using System;
using System.Text;
using System.Linq;
using Transmission;

namespace Gather.Calroren
{
	/// <summary>
	/// TC200 GPRS数据采集器
	/// </summary>
	internal class TC200GprsGather : GatherBase
	{
		/// <summary>
		/// 发送接收
		/// </summary>
		/// <param name="state">状态对象</param>
		protected override void SendReceive(object state)
		{
			isRunning = true;
		}

		/// <summary>
		/// 对接收到数据通知的处理
		/// </summary>
		/// <param name="value"></param>
		public override void OnNext(TransmissionMessage value)
		{
			if (value.Diagram.Length > 0)
			{
				try
				{
					var ids =
						Encoding.ASCII.GetString(value.Diagram)
						.Split(new[] { ',', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					// Convert.ToByte throws on non-numeric fields or values over 255, and the
					// empty catch then drops the whole message.
					var diagram = ids.Select(b => Convert.ToByte(b)).ToArray();
					if (diagram.Length >= 9)
					{
						var target = Targets.FirstOrDefault(t => t.ControllerAddress == diagram[2]);
						if (target != null)
						{
							var message = new ProtocolMessage
							{
								MessageTime = DateTime.Now,
								MessageType = MessageType.Receive
							};
							var protocol = (TC200Protocol)Protocol;
							message.SendDiagram = sentBytes;
							message.ReceiveDiagram = diagram;
							message.Concentration = protocol.GetConcentration(diagram);
							message.GasName = protocol.GetGas(diagram);
							message.SensorState = protocol.GetState(diagram);
							message.GasUnit = protocol.GetUnit(diagram);
							Notify(target, true, message);
						}
					}
				}
				catch { }
			}
		}
	}
}
