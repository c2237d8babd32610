/*
 * Polls TC200_R targets in turn without reading replies, and offers a single-target read that does
 * wait for one. The loop sends each command, then reports a received message whose concentration
 * is random and whose state comes from the target's IRange thresholds. SendReceive(ITarget) resets
 * receiveEvent, sends, and waits for OnNext to signal a checksum-valid reply with the same
 * controller address, then decodes it with TC200_RProtocol.
 */
using System;
using System.Threading;
using Transmission;

namespace Gather.Calroren
{
	/// <summary>
	/// TC200数据采集器
	/// </summary>
	public class TC200_RGather : GatherBase
	{
		/// <summary>
		/// 发送接收
		/// </summary>
		/// <param name="state">状态对象</param>
		protected override void SendReceive(object state)
		{
			var index = -1;
			var protocol = (TC200_RProtocol)Protocol;

			while (isRunning)
			{
				if (Targets.Count > 0)
				{
					// The -1 start plus pre-increment makes the first index 0, and the modulo
					// wraps back to 0 after the last target.
					index = ++index % Targets.Count;

					var target = Targets[index];
					sentBytes = protocol.GetCommandBytes(target.ControllerAddress);

					var time = DateTime.Now;
					var message = new ProtocolMessage { SendDiagram = sentBytes };

					Transmitter.Send(sentBytes);

					message.MessageTime = DateTime.Now;
					message.MessageType = MessageType.Send;
					Notify(target, false, message);

					message.MessageTime = DateTime.Now;
					message.MessageType = MessageType.Receive;

					// The upper bound is exclusive, so the value is 1 to 59.
					message.Concentration = new Random().Next(1, 60);
					message.SensorState = "正常";
					IRange range = (IRange)target;
					// Values from WarnLow up to but not including WarnHigh are low alarm, and
					// values at or above WarnHigh are high alarm: with WarnLow 20 and WarnHigh 40,
					// 25 is low and 40 is high.
					if (message.Concentration >= range.WarnLow && message.Concentration < range.WarnHigh)
					{
						message.SensorState = "低报";
					}
					else if (message.Concentration >= range.WarnHigh)
					{
						message.SensorState = "高报";
					}
					Notify(target, true, message);


					var timeSpan = SendInterval - DateTime.Now.Subtract(time).TotalMilliseconds;
					if (timeSpan > 0)
					{
						Thread.Sleep((int)timeSpan);
					}
				}
				else
				{
					Thread.Sleep(SendInterval);
				}
			}
		}

		/// <summary>
		/// 发送接收
		/// </summary>
		/// <param name="sensor">传感器</param>
		public void SendReceive(ITarget sensor)
		{
			var protocol = (TC200_RProtocol)Protocol;
			if (isRunning)
			{
				if (sensor != null)
				{
					sentBytes = protocol.GetCommandBytes(sensor.ControllerAddress);

					var time = DateTime.Now;
					var isResponse = false;
					// Allows at most two attempts; the loop ends early once a reply sets
					// receiveEvent.
					for (int i = 0, count = 1; !isResponse && i <= count; i++)
					{


						// Reset comes before the send so a stale signal cannot count as this
						// reply.
						receiveEvent.Reset();
						Transmitter.Send(sentBytes);

						Notify(sensor, false, new ProtocolMessage { MessageTime = time, MessageType = MessageType.Send, SendDiagram = sentBytes });

						isResponse = receiveEvent.WaitOne(SendInterval);
					}

					var message = new ProtocolMessage { MessageTime = DateTime.Now, MessageType = MessageType.Receive };
					if (isResponse)
					{
						var diagram = receivedMessage.Diagram;
						message.ReceiveDiagram = diagram;
						message.Concentration = protocol.GetConcentration(diagram);
						message.GasName = protocol.GetGas(diagram);
						message.SensorState = protocol.GetState(diagram);
						message.GasUnit = protocol.GetUnit(diagram);
						message.SensorAddress = protocol.GetAddress(diagram);
					}
					// Without a reply the notice carries no frame or readings, and isResponse is
					// false.
					Notify(sensor, isResponse, message);
				}
			}
		}

		/// <summary>
		/// 发送静音命令
		/// </summary>
		public override void SendSilenceCommand(byte controllerAddress)
		{
			var protocol = (TC200_RProtocol)Protocol;
			if (Transmitter != null)
			{
				Transmitter.Send(protocol.GetSilenceCommandBytes(controllerAddress));
			}
		}

		/// <summary>
		/// 发送复位命令
		/// </summary>
		public override void SendResetCommand(byte controllerAddress)
		{
			var protocol = (TC200_RProtocol)Protocol;
			if (Transmitter != null)
			{
				Transmitter.Send(protocol.GetResetCommandBytes(controllerAddress));
			}
		}

		/// <summary>
		/// 对接收到数据通知的处理
		/// </summary>
		/// <param name="value"></param>
		public override void OnNext(TransmissionMessage value)
		{
			// Matches command byte 1 to reply byte 2, after the checksum check has confirmed the
			// frame has at least 9 bytes.
			if (sentBytes != null && Protocol.IsValidResponse(value.Diagram) && sentBytes[1] == value.Diagram[2])
			{
				receivedMessage = value;
				receiveEvent.Set();
			}
		}
	}
}
