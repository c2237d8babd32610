/*
 * Polls each target in turn over a shared transmitter and decodes TC200 replies. Each exchange
 * holds exchangeLock while it sets sentBytes, resets receiveEvent, sends and waits. OnNext stores
 * a matching reply in receivedMessage and sets the event. DiagnoseSendCommand takes the same lock,
 * so a one-off read never overlaps a poll. Silence and reset commands bypass both the lock and the
 * wait.
 */
using System;
using System.Threading;
using Transmission;

namespace Gather.Calroren
{
	/// <summary>
	///     TC200数据采集器
	/// </summary>
	public class TC200Gather : GatherBase
	{
		/// <summary>
		///     发送接收
		/// </summary>
		/// <param name="state">状态对象</param>
		protected override void SendReceive(object state)
		{
			var index = -1;
			var protocol = (TC200Protocol)Protocol;

			while (isRunning)
			{
				if (Targets.Count > 0)
				{
					// Starting from -1 makes the first pass read target 0, and the modulo is taken
					// on every pass, so with 3 targets the order is 0, 1, 2, 0.
					index = (index + 1) % Targets.Count;

					var target = Targets[index];
					var command = protocol.GetCommandBytes(target);

					var time = DateTime.Now;
					var isResponse = false;
					var i = 0;
					// 如果探测数据时，需要重试时间应该小于发送间隔，以便于进行下一个探头发送
					var count = IsSearch ? 1 : 5;
					var message = new ProtocolMessage { SendDiagram = command };
					lock (exchangeLock)
					{
						// The reply filter in OnNext reads sentBytes, so it is set only under the lock a
						// manual read holds while it names its own sensor there.
						sentBytes = command;
						// The test i <= count allows count + 1 sends: up to 6 normally and 2 in
						// search mode.
						while (!isResponse && i <= count)
						{
							// Resetting before each send keeps a signal from an earlier reply from
							// ending this wait.
							receiveEvent.Reset();
							Transmitter.Send(sentBytes);

							message.MessageTime = DateTime.Now;
							message.MessageType = MessageType.Send;
							Notify(target, false, message);

							isResponse = receiveEvent.WaitOne(SendInterval);

							i++;
						}

						message.MessageTime = DateTime.Now;
						message.MessageType = MessageType.Receive;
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
					}
					// This runs after the lock is released. Without a reply it reports failure
					// with only the send frame set, using the same message instance as the send
					// notices.
					Notify(target, isResponse, message);


					// Sleeps out the rest of the interval: with SendInterval 1000 and an exchange
					// of 300 ms it sleeps 700, and retries that run longer than the interval skip
					// the sleep.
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
		///     诊断
		/// </summary>
		/// <param name="sensor">传感器</param>
		public override void DiagnoseSendCommand(ITarget sensor)
		{
			var protocol = (TC200Protocol)Protocol;
			if (sensor != null && isRunning)
			{
				lock (exchangeLock)
				{
					var command = protocol.GetCommandBytes(sensor);
					// OnNext takes only replies from the address in sentBytes, so it names this sensor
					// until its reply is read, then the polled target again.
					var polledBytes = sentBytes;
					sentBytes = command;

					var isResponse = false;
					var i = 0;
					// Allows up to 6 sends, each with a fixed 500 ms wait that does not depend on
					// SendInterval.
					var count = 5;
					var message = new ProtocolMessage { SendDiagram = command };
					while (!isResponse && i <= count)
					{
						receiveEvent.Reset();
						Transmitter.Send(command);

						message.MessageTime = DateTime.Now;
						message.MessageType = MessageType.Send;
						Notify(sensor, false, message);

						isResponse = receiveEvent.WaitOne(500);

						i++;
					}

					message.MessageTime = DateTime.Now;
					message.MessageType = MessageType.Receive;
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
					sentBytes = polledBytes;
					Notify(sensor, isResponse, message);
				}
			}
		}

		/// <summary>
		///     发送静音命令
		/// </summary>
		public override void SendSilenceCommand(byte controllerAddress)
		{
			var protocol = (TC200Protocol)Protocol;
			if (Transmitter != null)
			{
				Transmitter.Send(protocol.GetSilenceCommandBytes(controllerAddress));
			}
		}

		/// <summary>
		///     发送复位命令
		/// </summary>
		public override void SendResetCommand(byte controllerAddress)
		{
			var protocol = (TC200Protocol)Protocol;
			if (Transmitter != null)
			{
				Transmitter.Send(protocol.GetResetCommandBytes(controllerAddress));
			}
		}

		/// <summary>
		///     对接收到数据通知的处理
		/// </summary>
		/// <param name="value">值</param>
		public override void OnNext(TransmissionMessage value)
		{
			// IsValidResponse is checked first, so the 9-byte length check has passed before
			// Diagram[2] is read. The address at command index 1 must match reply index 2: a
			// command to 0x05 accepts only a reply whose byte 2 is 0x05.
			if (sentBytes != null && Protocol.IsValidResponse(value.Diagram) && sentBytes[1] == value.Diagram[2])
			{
				receivedMessage = value;
				receiveEvent.Set();
			}
		}
	}
}
