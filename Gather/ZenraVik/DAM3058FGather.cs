/*
 * Polls DAM3058F controllers with one request per controller and spreads each reply over the
 * targets that share its address. A request goes out only when a target's controller address
 * differs from the previous target's. The reply is then converted once for each matching target
 * from that index to the end, using the target's line number and range, and each state comes from
 * that target's warn thresholds.
 */
using System;
using System.Threading;
using Transmission;

namespace Gather.ZenraVik
{
	/// <summary>
	/// DAM3058F数据采集器
	/// </summary>
	internal class DAM3058FGather : GatherBase
	{
		/// <summary>
		/// 发送接收
		/// </summary>
		/// <param name="state">状态对象</param>
		protected override void SendReceive(object state)
		{
			isRunning = true;
			var protocol = (DAM3058FProtocol)Protocol;
			var index = -1;
			while (isRunning)
			{
				// A skipped target leaves this at a full SendInterval, so the loop still sleeps
				// one interval per target.
				double timeSpan = SendInterval;
				if (Targets.Count > 0)
				{
					index = ++index % Targets.Count;

					var target = Targets[index];
					var controlAddress = target.ControllerAddress;
					if (index == 0 || controlAddress != Targets[index - 1].ControllerAddress)
					{
						// 控制器消息
						sentBytes = protocol.GetCommandBytes(controlAddress);
						receiveEvent.Reset();
						Transmitter.Send(sentBytes);

						var time = DateTime.Now;
						var message = new ProtocolMessage { MessageTime = DateTime.Now, MessageType = MessageType.Send, SendDiagram = sentBytes };
						Notify(target, false, message);

						var isResponse = receiveEvent.WaitOne(SendInterval);

						for (var i = index; i < Targets.Count; i++)
						{
							if (Targets[i].ControllerAddress == controlAddress)
							{
								message.MessageTime = DateTime.Now;
								message.MessageType = MessageType.Receive;

								var sensor = Targets[i];

								if (isResponse)
								{
									IRange range = (IRange)sensor;
									var diagram = receivedMessage.Diagram;
									message.ReceiveDiagram = diagram;
									message.SensorState = "正常";
									double p = protocol.GetConcentration(diagram, sensor.LineNumber, range.RangeLow, range.RangeHigh);
									if (p >= range.WarnLow && p < range.WarnHigh)
									{
										message.SensorState = "低报";
									}
									else if (p >= range.WarnHigh)
									{
										message.SensorState = "高报";
									}
									message.Concentration = p;
								}
								Notify(sensor, isResponse, message);
							}
						}

						timeSpan = SendInterval - DateTime.Now.Subtract(time).TotalMilliseconds;
					}
				}

				if (timeSpan > 0)
				{
					Thread.Sleep((int)timeSpan);
				}
			}
		}
	}
}
