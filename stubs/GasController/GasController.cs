// Stand-in for a TC200 gas controller on the network (a device, not rebuilt): listens on a UDP port of
// 127.0.0.1 and answers each TC200 read request addressed to it with a TC200 reply carrying the
// concentration and state it is given. Used by the tests, and by hand to point a link at:
//   mono GasController.exe PORT ADDRESS CONCENTRATION [STATE]    (STATE: TC200 status code, 1 = normal)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GasController
{
    public sealed class GasController : IDisposable
    {
        private const int FrameLength = 9;
        private readonly UdpClient udp;

        /// <param name="port">UDP port on 127.0.0.1; 0 takes a free one (see Port)</param>
        /// <param name="address">the controller's RS485 address</param>
        public GasController(int port, byte address)
        {
            Address = address;
            State = 1;
            Unit = 1;
            Gas = 1;
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public byte Address { get; private set; }
        public double Concentration { get; set; }
        /// <summary>TC200 status code (low five bits of reply byte 3)</summary>
        public int State { get; set; }
        public byte Unit { get; set; }
        public byte Gas { get; set; }
        /// <summary>While set, requests go unanswered.</summary>
        public bool Silent { get; set; }

        public int Port
        {
            get { return ((IPEndPoint)udp.Client.LocalEndPoint).Port; }
        }

        /// <summary>
        /// The reply: ff, 0, address, status | precision (top three bits: 4, 5, 6 for one, two, three
        /// decimals), reading high and low byte, unit, gas, checksum (bytes 1 to 8 sum to 0).
        /// </summary>
        public byte[] GetReply()
        {
            var decimals = 3;
            while (decimals > 0 && Math.Round(Concentration * Math.Pow(10, decimals)) > ushort.MaxValue)
            {
                decimals--;
            }
            var value = (int)Math.Round(Concentration * Math.Pow(10, decimals));
            var precision = decimals == 0 ? 0 : decimals + 3;
            var reply = new byte[] { 0xff, 0, Address, (byte)(precision << 5 | State & 0x1f), (byte)(value >> 8), (byte)value, Unit, Gas, 0 };
            reply[FrameLength - 1] = Checksum(reply);
            return reply;
        }

        public void Dispose()
        {
            udp.Close();
        }

        private static byte Checksum(byte[] frame)
        {
            var sum = 0;
            for (var k = 1; k < FrameLength - 1; k++)
            {
                sum += frame[k];
            }
            return (byte)-sum;
        }

        private bool IsReadRequest(byte[] frame)
        {
            return frame.Length == FrameLength && frame[0] == 0xff && frame[1] == Address && frame[3] == 0
                && Checksum(frame) == frame[FrameLength - 1];
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    var remote = new IPEndPoint(IPAddress.Any, 0);
                    var request = udp.Receive(ref remote);
                    if (!Silent && IsReadRequest(request))
                    {
                        var reply = GetReply();
                        udp.Send(reply, reply.Length, remote);
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public static void Main(string[] args)
        {
            using (var controller = new GasController(int.Parse(args[0]), byte.Parse(args[1])))
            {
                controller.Concentration = double.Parse(args[2]);
                controller.State = args.Length > 3 ? int.Parse(args[3]) : 1;
                Console.WriteLine("TC200 controller {0} on 127.0.0.1:{1}; Enter ends.", controller.Address, controller.Port);
                Console.ReadLine();
            }
        }
    }
}
