using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace Module.Portable.Transmission
{
    /// <summary>
    /// Queues outgoing lines so that at least Delay ms pass after the last write or received line.
    /// With Delay 200, a line received at t=0 holds a queued write until t=200.
    /// </summary>
    public class BufferedSerialPort : SerialPortDecoratorBase
    {
        private readonly IEnumerable<string> _ignores;

        private readonly Timer _timer;

        public int Delay { get; set; }

        private DateTime _busyTime = DateTime.MinValue;

        private readonly Queue<string> _buffer = new Queue<string>();

        public BufferedSerialPort(ISerialPort port)
            : base(port)
        {
            // Read once here. A later NewLine change does not update this list.
            _ignores = new string[]{string.Empty, _sp.NewLine};
            _timer = new Timer(WriteBuffer);
            // Milliseconds.
            Delay = 200;
        }

        public override void WriteLine(string text)
        {
            lock (_buffer)
            {
                _buffer.Enqueue(text);
            }
            WriteBuffer(null);
        }

        protected override void SerialPort_DataReceived(object sender, ReceivedEventArgs e)
        {
            // Incoming traffic also counts as busy and pushes the next write back.
            _busyTime = DateTime.Now;
            if (!_ignores.Contains(e.Text))
            {
                RaiseDataReceived(e);
            }
        }

        /// <summary>
        /// Runs both from WriteLine and from the timer callback, so the queue is only touched
        /// under its lock.
        /// </summary>
        private void WriteBuffer(object state)
        {
            lock (_buffer)
            {
                if (_buffer.Count > 0 && IdleDuration >= Delay)
                {
                    _busyTime = DateTime.Now;
                    var item = _buffer.Dequeue();
                    base.WriteLine(item);
                }

                if (_buffer.Count == 0)
                {
                    return;
                }

                if (IdleDuration >= Delay)
                {
                    WriteBuffer(state);
                }
                else
                {
                    // One-shot wait for the remaining time only: 200 - 50 idle = 150 ms. The clock
                    // is read again here and may have passed Delay meanwhile: then wait 0 ms, not
                    // -1 (never) or less (throws).
                    _timer.Change(Math.Max(Delay - IdleDuration, 0), System.Threading.Timeout.Infinite);
                }
            }
        }

        private int IdleDuration
        {
            get
            {
                // The clamp is needed because _busyTime starts at DateTime.MinValue, which is far
                // beyond int.MaxValue ms. The first write is therefore sent at once.
                return (int)Math.Min(DateTime.Now.Subtract(_busyTime).TotalMilliseconds, int.MaxValue);
            }
        }
    }
}
