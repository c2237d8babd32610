/*
 * Finds the serial port a device answers on. The first command is sent on the current port, and if
 * no recognised answer arrives within RequestTolerance ms, the timer moves to the next unvisited
 * port and resends it. Commands written in the meantime are only buffered. A received line that
 * the command factory matches to a buffered command ends the probe, raises PortFound and flushes
 * the rest. Running out of ports, or having none, raises PortNotFound, whose own handler resets
 * all probe state.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Module.Portable.Commands;


namespace Module.Portable.Transmission
{
    class ProbeableSerialPort : SerialPortDecoratorBase, IProbe
    {
        /// <summary>
        /// Milliseconds to wait for an answer on each port before trying the next one.
        /// </summary>
        private const int RequestTolerance = 500;

        #region IProbe

        public event EventHandler PortFound;

        public event EventHandler PortNotFound;

        #endregion

        private readonly List<string> _commandBuffer = new List<string>();
        private readonly List<string> _visitedPorts = new List<string>();

        private readonly Timer _rxTimeoutTimer;

        private readonly ICommandFactory _factory;

        private bool _isProbing;
        private bool _portFound;

        public ProbeableSerialPort(ISerialPort sp, ICommandFactory factory) : base(sp)
        {
            _factory = factory;
            _rxTimeoutTimer = new Timer(RxTimeout);
            // This subscription keeps PortNotFound non-null, so RaisePortNotFound can invoke it
            // unchecked. It also ties the reset in CleanUp to every not-found result.
            PortNotFound += ProbeableSerialPort_PortNotFound;
        }

        public override void WriteLine(string text)
        {
            if (AllPortNames.Length == 0)
            {
                // With no ports at all, the command is dropped instead of being buffered.
                RaisePortNotFound();
                return;
            }

            // While probing, commands are only collected. The rest are sent once a port answers.
            // The buffer and flags are shared with the timer and receive threads, so each of them
            // holds the buffer's lock.
            lock (_commandBuffer)
            {
                _commandBuffer.Add(text);

                if (!_isProbing)
                {
                    _portFound = false;
                    _isProbing = true;
                    _rxTimeoutTimer.Change(RequestTolerance, System.Threading.Timeout.Infinite);
                    // The starting port counts as visited, so RxTimeout never retries it.
                    _visitedPorts.Add(PortName);
                    base.WriteLine(text);
                }
            }
        }

        private void RxTimeout(object state)
        {
            lock (_commandBuffer)
            {
                if (_portFound)
                {
                    return;
                }

                if (AllPortNames.Length == 0)
                {
                    RaisePortNotFound();
                    return;
                }
            
                // Ports are tried in the order GetPortNames returns them, skipping any already
                // visited.
                string newPort = AllPortNames.Except(_visitedPorts).FirstOrDefault();

                if (string.IsNullOrEmpty(newPort))
                {
                    RaisePortNotFound();
                }
                else
                {
                    if (_commandBuffer.Count > 0)
                    {
                        Close();

                        PortName = newPort;
                        _visitedPorts.Add(newPort);

                        Open();
                        // Only the oldest buffered command is sent as the probe on the new port;
                        // the rest keep waiting.
                        base.WriteLine(_commandBuffer[0]);
                        _rxTimeoutTimer.Change(RequestTolerance, System.Threading.Timeout.Infinite);
                    }
                }
            }
        }

        protected override void SerialPort_DataReceived(object sender, ReceivedEventArgs e)
        {
            var response = e.Text;
            // Every line is passed on before matching, even while probing.
            RaiseDataReceived(response);

            lock (_commandBuffer)
            {
                for (int i = 0; i < _commandBuffer.Count; i++)
                {
                    string req = _commandBuffer[i];
                    string cmdName = Command.ExtractCommandName(req);
                    var cmd = _factory.Create(cmdName);
                    // A command the factory does not know (e.g. "uprecord") matches nothing.
                    _portFound = _portFound || cmd != null &&
                        (cmd.IsReadResponse(response) ||
                        cmd.IsWriteResponse(response));

                    if (_portFound)
                    {
                        // Drops the matched command and all older ones: with [a, b, c] and a match
                        // on b (i = 1), two are removed and [c] remains. Once _portFound is
                        // already true the OR short-circuits, so the first pass removes only the
                        // oldest command.
                        _commandBuffer.RemoveRange(0, i + 1);
                        break;
                    }
                }

                // Only the line that finds the port raises PortFound; later lines leave it alone.
                if (_isProbing && _portFound)
                {
                    _isProbing = false;
                    RaisePortFound();
                    // Remaining commands go out in the order they were written.
                    while (_commandBuffer.Count > 0)
                    {
                        string req = _commandBuffer[0];
                        _commandBuffer.RemoveAt(0);
                        base.WriteLine(req);
                    }
                }
            }
        }

        private void ProbeableSerialPort_PortNotFound(object sender, EventArgs e)
        {
            CleanUp();
        }

        private void CleanUp()
        {
            _isProbing = false;
            _portFound = false;
            _visitedPorts.Clear();
            lock (_commandBuffer)
            {
                _commandBuffer.Clear();
            }
        }

        private void RaisePortFound()
        {
            if (PortFound != null)
            {
                PortFound(this, EventArgs.Empty);
            }
        }
        private void RaisePortNotFound()
        {
            PortNotFound(this, EventArgs.Empty);
        }

        private string[] AllPortNames
        {
            get
            {
                // Any failure while listing ports counts as no ports at all.
                try
                {
                    return SerialPort.GetPortNames();
                }
                catch
                {
                    return new string[0];
                }
            }
        }
    }
}
