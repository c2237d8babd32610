/*
 * Hands out shared transmitters, keyed by local port for UDP and TCP and by port name for serial
 * ports. When a transmitter's static Counter already holds a match, that instance is returned with
 * its count raised; otherwise a new one is created and registers itself with count 1. Each Get
 * therefore adds one reference that one Dispose on the transmitter removes. The IsAvailable
 * methods treat a port held by one of this process's transmitters as available, since it would be
 * shared. Any other port is available only when no active listener on the machine uses it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Transmission
{
    public class TransmitterPool
    {
        public const string UdpMode = "UDP";
        public const string SerialPortMode = "串口";

        /// <summary>
        /// 判断UDP端口是否可用
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool IsAvailableUdpPort(int port)
        {
            try
            {
                var localEP = new IPEndPoint(IPAddress.Any, port);
                // An existing transmitter matches only when its LocalEP is exactly Any plus this
                // port.
                if (UDPTransmitter.Counter.Keys.Any(t => Equals(localEP, t.LocalEP)))
                {
                    return true;
                }
                var ipEndPointArray = IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners();
                // Only the port number is compared, so a listener bound to any address on that
                // port makes it unavailable.
                return !ipEndPointArray.Any(ep => ep.Port == port);
            }
            catch
            {
                // Any exception from the lookup makes the port count as unavailable.
                return false;
            }
        }

        /// <summary>
        /// 判断TCP端口是否可用
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool IsAvailableTcpPort(int port)
        {
            try
            {
                var localEP = new IPEndPoint(IPAddress.Any, port);
                if (GprsTransmitter.Counter.Keys.Any(t => Equals(localEP, t.LocalEP)))
                {
                    return true;
                }

                var ipEndPointArray = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
                return !ipEndPointArray.Any(ep => ep.Port == port);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取UDP端口的传输器
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public UDPTransmitter GetUdpTransmitter(int port)
        {
            var localEP = new IPEndPoint(IPAddress.Any, port);
            // Matching uses IPEndPoint equality on Any plus the port, so the same port returns the
            // same instance, with one more reference for its new holder to dispose.
            var transmitter = UDPTransmitter.Counter.Keys.FirstOrDefault(t => Equals(localEP, t.LocalEP));
            if (transmitter != null)
            {
                UDPTransmitter.Counter[transmitter]++;
                return transmitter;
            }
            // For UDP a port taken by something else is only logged. A socket is still created,
            // and its Bind in Open then fails and reaches observers through OnError.
            if (IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(ep => ep.Port == port))
            {
                TransmissionUtility.WriteLog(TransmissionMode.UDP, string.Format("port {0} is not available.", port));
            }
            var listener = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            return new UDPTransmitter(listener, localEP);
        }

        /// <summary>
        /// 获取TCP端口的传输器
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public GprsTransmitter GetGprsTransmitter(int port)
        {
            var localEP = new IPEndPoint(IPAddress.Any, port);
            var transmitter = GprsTransmitter.Counter.Keys.FirstOrDefault(t => Equals(localEP, t.LocalEP));
            if (transmitter != null)
            {
                GprsTransmitter.Counter[transmitter]++;
                return transmitter;
            }
            if (IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(ep => ep.Port == port))
            {
                // For TCP the same situation throws instead, and no transmitter is created.
                throw new ArgumentException(string.Format("port {0} is not available.", port));
            }
            var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // The constructor registers the new instance with count 1.
            return new GprsTransmitter(listener, localEP);
        }

        /// <summary>
        /// 串口
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        /// <returns></returns>
        public SerialPortTransmitter GetSerialPortTransmitter(string portName, int baudRate)
        {
            // Reuse is keyed by port name only. An existing transmitter keeps its original baud
            // rate even if a different baudRate is requested, and gets one more reference.
            var transmitter = SerialPortTransmitter.Counter.Keys.FirstOrDefault(sp => sp.PortName == portName);
            if (transmitter == null)
            {
                // These values are copied into the DCB as given when the port is opened.
                var serialPort = new SerialPortCom
                {
                    PortNum = portName,
                    BaudRate = baudRate,
                    Parity = 0,
                    StopBits = 1,
                    ByteSize = 8
                };
                // Becomes the read total-timeout constant, in milliseconds, when
                // SerialPortCom.Open runs.
                serialPort.ReadTimeout = 200;
                transmitter = new SerialPortTransmitter(serialPort);
            }
            else
            {
                SerialPortTransmitter.Counter[transmitter]++;
            }
            return transmitter;
        }

        /// <summary>
        /// 单例
        /// </summary>
        private static TransmitterPool instance = new TransmitterPool();

        /// <summary>
        /// One pool per process, created by the static field initializer.
        /// </summary>
        public static TransmitterPool Instance
        {
            get { return instance; }
        }
    }
}
