using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Module.Portable.Commands;
using Module.Portable.Transmission;
using Xunit;

namespace Tests.Portable
{
    /// <summary>
    /// The port decorators over a port that needs no device. The probe tries nothing on a machine
    /// without serial port names, so its cases need one.
    /// </summary>
    public class SerialPortTests
    {
        [Fact]
        public void ProbeReportsTheFoundPortOnce()
        {
            if (SerialPort.GetPortNames().Length == 0) return;
            var port = new TestPort();
            var probe = new ProbeableSerialPort(port, new CommandSettings().Register("ASN", new Command("ASN")));
            int found = 0;
            probe.PortFound += (s, e) => found++;

            probe.WriteLine("read,ASN,end.");
            probe.WriteLine("uprecord");
            port.Receive("ASN,1234,end.");
            port.Receive("head,2,CH4,%LEL,end.");

            Assert.Equal(new[] { "read,ASN,end.", "uprecord" }, port.Written);
            Assert.Equal(1, found);
        }

        [Fact]
        public void ProbeSkipsLinesThatAnswerNoCommandItKnows()
        {
            if (SerialPort.GetPortNames().Length == 0) return;
            var port = new TestPort();
            var probe = new ProbeableSerialPort(port, new CommandSettings());

            probe.WriteLine("delrecord");

            Assert.Null(Record.Exception(() => port.Receive("head,2,CH4,%LEL,end.")));
        }

        [Fact]
        public void ProbeTakesAnAnswerThatComesWhileItClosesTheSilentPort()
        {
            if (SerialPort.GetPortNames().Length == 0) return;
            var port = new TestPort();
            var probe = new ProbeableSerialPort(port, new CommandSettings().Register("ASN", new Command("ASN")));
            int found = 0;
            probe.PortFound += (s, e) => found++;
            port.Answered.Reset();

            // No answer within 500 ms, so the probe closes the port to try the next one; the
            // answer that comes meanwhile is taken once the next port has the command.
            probe.WriteLine("read,ASN,end.");
            Assert.True(port.Closing.Wait(5000));
            port.Receive("ASN,1234,end.");
            port.Answered.Set();

            Assert.Equal(new[] { "read,ASN,end.", "read,ASN,end." }, port.Written);
            Assert.Equal(1, found);
        }

        [Fact]
        public void BufferedPortSendsEveryLineWrittenFromSeveralThreads()
        {
            var port = new TestPort();
            var buffered = new BufferedSerialPort(port) { Delay = 0 };
            var lines = Enumerable.Range(0, 30000).Select(i => i.ToString()).ToArray();

            Parallel.ForEach(lines, buffered.WriteLine);

            Assert.Equal(lines.OrderBy(l => l), port.Written.OrderBy(l => l));
        }

        /// <summary>
        /// Keeps what is written and hands on a line the test says was received. Close waits until
        /// Answered is set, 300 ms at most.
        /// </summary>
        private class TestPort : ISerialPort
        {
            public readonly List<string> Written = new List<string>();
            public readonly ManualResetEventSlim Closing = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Answered = new ManualResetEventSlim(true);

            public event EventHandler<ReceivedEventArgs> DataReceived = (s, e) => { };
            public event EventHandler<ErrorEventArgs> ErrorOccured = (s, e) => { };
            public int BaudRate { get; set; }
            public string PortName { get; set; }
            public string NewLine { get; set; }
            public bool IsOpen { get { return true; } }

            public void Open() { }

            public void Close()
            {
                Closing.Set();
                Answered.Wait(300);
            }

            public void WriteLine(string text)
            {
                lock (Written) Written.Add(text);
            }

            public void Receive(string text)
            {
                DataReceived(this, new ReceivedEventArgs { Text = text });
            }
        }
    }
}
