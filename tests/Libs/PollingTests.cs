/*
 * Tests a TC200 gather polling a GasController over loopback UDP through transmitters from
 * TransmitterPool. Each test starts a controller and takes a pooled transmitter for a free port.
 * Poll then wires a TC200 gather to the controller, runs it until the first Tick, and stops it and
 * disposes the transmitter. The cases check what a tick carries, the timeout tick from a silent
 * controller, that a port stays usable while another holder of it is disposed, and that an opened
 * then disposed transmitter frees its port.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Gather;
using Transmission;
using Xunit;

namespace Tests.Libs
{
    /// <summary>
    /// A TC200 link as GatherHelper builds it, polling the controller stand-in over loopback.
    /// </summary>
    public class PollingTests
    {
        [Fact]
        public void TickCarriesWhatTheControllerSent()
        {
            using (var controller = new GasController.GasController(0, 3) { Concentration = 12.5, State = 5 })
            {
                var e = Poll(controller, TransmitterPool.Instance.GetUdpTransmitter(FreeUdpPort()));

                Assert.False(e.IsTimeout);
                Assert.Equal(12.5, e.ProtocolMessage.Concentration, 6);
                // The controller's State of 5 is expected to reach the tick as StateId 2, so the
                // value set on the controller is not the id the tick reports.
                Assert.Equal(2, e.ProtocolMessage.StateId);
                Assert.Equal(3, e.ProtocolMessage.SensorAddress);
            }
        }

        [Fact]
        public void SilentControllerGivesTimeout()
        {
            using (var controller = new GasController.GasController(0, 3) { Silent = true })
            {
                var e = Poll(controller, TransmitterPool.Instance.GetUdpTransmitter(FreeUdpPort()));

                Assert.True(e.IsTimeout);
                // A timeout tick still carries a protocol message, with StateId 4.
                Assert.Equal(4, e.ProtocolMessage.StateId);
            }
        }

        [Fact]
        public void LinkKeepsItsPortWhenAnotherLinkOnItLetsGo()
        {
            using (var controller = new GasController.GasController(0, 3) { Concentration = 12.5, State = 5 })
            {
                var port = FreeUdpPort();
                var kept = TransmitterPool.Instance.GetUdpTransmitter(port);
                // Both calls ask the pool for the same port. Poll disposes this second holder, and
                // the next poll through kept must still get an answer.
                Poll(controller, TransmitterPool.Instance.GetUdpTransmitter(port));

                Assert.False(Poll(controller, kept).IsTimeout);
            }
        }

        [Fact]
        public void LinkThatNeverSentReleasesItsPort()
        {
            var port = FreeUdpPort();
            var transmitter = TransmitterPool.Instance.GetUdpTransmitter(port);
            transmitter.Open();
            transmitter.Dispose();

            // Binding a new UdpClient to the same loopback port throws if the disposed transmitter
            // still holds it, which fails the test.
            new UdpClient(new IPEndPoint(IPAddress.Loopback, port)).Close();
        }

        /// <summary>Polls once through the given holder of a pooled transmitter, then lets it go.</summary>
        private static TickEventArgs Poll(GasController.GasController controller, UDPTransmitter transmitter)
        {
            // First throws if no factory's protocol is named TC200.
            var factory = Factory.GetFactories().First(f => f.CreateProtocol().Name.Equals("TC200"));
            var gather = factory.CreateGather();
            gather.Protocol = factory.CreateProtocol();
            gather.SendInterval = 100;
            // The target endpoint is set on the transmitter before the gather is given it, so the
            // gather's sends go to the controller's port.
            transmitter.TargetEP = new IPEndPoint(IPAddress.Loopback, controller.Port);
            gather.Transmitter = transmitter;
            gather.Targets.Add(new Target { ControllerAddress = controller.Address });

            TickEventArgs first = null;
            var ticked = new ManualResetEventSlim();
            gather.Tick += (s, e) =>
            {
                // Only the first tick is kept and signalled, so ticks that come before Stop do not
                // replace the returned value.
                if (first == null)
                {
                    first = e;
                    ticked.Set();
                }
            };
            try
            {
                gather.Run();
                // A false result after 5000 ms means no tick came, and the test fails.
                Assert.True(ticked.Wait(5000));
                return first;
            }
            finally
            {
                // Stop and Dispose sit in finally, so the gather and the transmitter are let go
                // even when the wait fails.
                gather.Stop();
                transmitter.Dispose();
            }
        }

        private static int FreeUdpPort()
        {
            // Port 0 lets the OS pick a free port. It is released when probe is disposed, so
            // another socket could take it before the caller binds it.
            using (var probe = new UdpClient(0))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }
    }
}
