/*
 * Tests the GPRS transmitter from TransmitterPool over loopback TCP, and the marshalled layout of
 * SerialPortCom.DCB. The listener tests open a pooled transmitter on a free port. One checks that
 * after Dispose the port can be bound again and at most one error was reported. The other checks
 * that a client which stops sending gets its connection closed. The layout test compares the
 * struct size and one field offset with fixed numbers.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Transmission;
using Xunit;

namespace Tests.Libs
{
    /// <summary>
    /// The GPRS listener over loopback, and the serial port's device state as the Win32 API lays it out.
    /// </summary>
    public class TransmissionTests
    {
        [Fact]
        public void ListenerLetGoFreesItsPortAndFallsQuiet()
        {
            var port = FreeTcpPort();
            var transmitter = TransmitterPool.Instance.GetGprsTransmitter(port);
            var errors = new ErrorCount();
            transmitter.Subscribe(errors);
            transmitter.Open();
            transmitter.Dispose();
            // Gives the disposed listener time to report any error before the count is read.
            Thread.Sleep(300);

            // One error is tolerated as a report from the listener being shut down.
            Assert.InRange(errors.Count, 0, 1);
            // Start throws if the disposed transmitter still holds the port.
            var again = new TcpListener(IPAddress.Loopback, port);
            again.Start();
            again.Stop();
        }

        [Fact]
        public void ClientThatHangsUpIsHungUpOn()
        {
            var port = FreeTcpPort();
            var transmitter = TransmitterPool.Instance.GetGprsTransmitter(port);
            transmitter.Open();
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    // Shutting down the send side tells the transmitter the client has hung up,
                    // while the client can still read.
                    client.Client.Shutdown(SocketShutdown.Send);
                    client.Client.ReceiveTimeout = 2000;

                    // Receive returning 0 means the transmitter closed its end. If nothing comes
                    // within 2000 ms, Receive throws and the test fails.
                    Assert.Equal(0, client.Client.Receive(new byte[1]));
                }
            }
            finally
            {
                transmitter.Dispose();
            }
        }

        [Fact]
        public void SerialStateHasTheWin32Layout()
        {
            // The struct must marshal to 28 bytes with ByteSize at offset 18, or native calls
            // would read the wrong fields.
            Assert.Equal(28, Marshal.SizeOf(typeof(SerialPortCom.DCB)));
            Assert.Equal(18, (int)Marshal.OffsetOf(typeof(SerialPortCom.DCB), "ByteSize"));
        }

        private static int FreeTcpPort()
        {
            // Port 0 lets the OS choose. Stop frees the port so the transmitter can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private class ErrorCount : IObserver<TransmissionMessage>
        {
            public int Count;

            public void OnNext(TransmissionMessage value) { }

            /// <summary>
            /// Interlocked keeps a count raised from another thread from being lost.
            /// </summary>
            public void OnError(Exception error) { Interlocked.Increment(ref Count); }

            public void OnCompleted() { }
        }
    }
}
