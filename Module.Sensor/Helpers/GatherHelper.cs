/*
 * Builds gathers from Link settings and wires up their events. CreateGather picks the factory
 * whose protocol name matches the link and gives the gather a transmitter from TransmitterPool. It
 * then adds each sensor as a target and Tick subscriber, attaches the shared handlers and
 * registers the gather with SensorMediator. AddHandlers and RemoveHandlers attach and detach the
 * same three singleton handlers.
 */
using System.Linq;
using Module.Sensor.Models;
using Module.Sensor.Handlers;
using Transmission;
using Gather;


namespace Module.Sensor.Helpers
{
	public class GatherHelper
	{
		public static void AddHandlers(GatherBase gather) {
			gather.Tick += new System.EventHandler<Gather.TickEventArgs>(DifferenceDbHandler.Instance.Gather_Tick);
            gather.Tick += new System.EventHandler<Gather.TickEventArgs>(NotificationHandler.Instance.Gather_Tick);
            gather.DiagNoseTick += new System.EventHandler<Gather.TickEventArgs>(DiagnoseHandler.Instance.Diagnose_Tick);
		}
		/// <summary>
		/// Detaching works through delegate equality: a new delegate for the same instance method
		/// matches the one AddHandlers attached.
		/// </summary>
		public static void RemoveHandlers(GatherBase gather) {
			gather.Tick -= new System.EventHandler<Gather.TickEventArgs>(DifferenceDbHandler.Instance.Gather_Tick);
            gather.Tick -= new System.EventHandler<Gather.TickEventArgs>(NotificationHandler.Instance.Gather_Tick);
            gather.DiagNoseTick -= new System.EventHandler<Gather.TickEventArgs>(DiagnoseHandler.Instance.Diagnose_Tick);
		}
		/// <summary>
		/// create gather
		/// </summary>
		public static GatherBase CreateGather(Link link){
			// First throws if no factory's protocol name equals link.ProtocolName. CreateProtocol
			// is called on each factory for the comparison, and again below to give the gather its
			// own protocol.
			var fac = Gather.Factory.GetFactories().First(f=>f.CreateProtocol().Name.Equals(link.ProtocolName));
			GatherBase gather = fac.CreateGather();
			gather.Protocol = fac.CreateProtocol();
			
			gather.SendInterval = link.SendInterval;
			gather.IsSearch = false;
			gather.Transmitter = CreateTransmitter(link);
			gather.LinkId = link.LinkId;
			// This static flag is shared by all transmissions and is refreshed from Configuration
			// each time a gather is created.
			TransmissionUtility.IsWriteLog = Configuration.Instance.IsWriteLog;
			foreach (Models.Sensor sensor in link.Sensors)
			{
				//add sensor
				gather.Targets.Add(sensor);
				//subscribe data tick events
				gather.Tick += new System.EventHandler<Gather.TickEventArgs>(sensor.Gather_Tick);
			}
			AddHandlers(gather);
			SensorMediator.Instance.Gathers.Add(gather);
			return gather;
		}
		/// <summary>
		/// create transmitter
		/// </summary>
		public static ITransmitter CreateTransmitter(Link link){
			// Returns null for any TransMode other than Udp or Serial.
			ITransmitter tmt = null;
            switch (link.TransMode)
            {
				case TransmissionMode.Udp:
							// The pool is keyed by DestinationUdpPort, while the target endpoint
							// uses link.IPAddress with LocalListenUdpPort. IPAddress.Parse throws
							// on a malformed address.
							var udpTmt = TransmitterPool.Instance.GetUdpTransmitter(link.DestinationUdpPort);
							udpTmt.TargetEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(link.IPAddress), link.LocalListenUdpPort);
							tmt=udpTmt;
							break;
				case TransmissionMode.Serial:
							tmt = TransmitterPool.Instance.GetSerialPortTransmitter(link.ComPortName, link.Baudrate);
							break;
			}
			return tmt;
		}
	}
}
