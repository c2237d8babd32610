/*
 * Wraps a System.IO.Ports.SerialPort set to ASCII with CRLF line endings and turns its events into
 * the ISerialPort events. Each data event reads one line and raises DataReceived with it, and each
 * port error or failed read raises ErrorOccured. The other members pass straight through to the
 * wrapped port.
 */
using System;
using System.IO.Ports;
using System.Text;


namespace Module.Portable.Transmission
{
    public class BasicSerialPort : ISerialPort
    {
        private readonly SerialPort _sp;

        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check.
        /// </summary>
        public event EventHandler<ReceivedEventArgs> DataReceived = (sender, e) => { };

        public event EventHandler<ErrorEventArgs> ErrorOccured = (sender, e) => { };

        public int BaudRate
        {
            get
            {
                return _sp.BaudRate;
            }
            set
            {
                _sp.BaudRate = value;
            }
        }

        public string PortName
        {
            get
            {
                return _sp.PortName;
            }
            set
            {
                // SerialPort does not allow PortName to change while the port is open, so an open
                // port is closed first. Setting the same name again leaves the port open.
                if (!string.Equals(_sp.PortName, value))
                {
                    if (_sp.IsOpen)
                    {
                        _sp.Close();
                    }
                    _sp.PortName = value;
                }
            }
        }

        public string NewLine
        {
            get
            {
                return _sp.NewLine;
            }
            set
            {
                _sp.NewLine = value;
            }
        }

        public bool IsOpen
        {
            get
            {
                return _sp.IsOpen;
            }
        }

        public BasicSerialPort()
        {
            _sp = new SerialPort()
                      {
                          Encoding = Encoding.ASCII, 
                          NewLine = "\r\n"
                      };
            _sp.DataReceived += _sp_DataReceived;
            _sp.ErrorReceived += _sp_ErrorReceived;
        }

        public void Open()
        {
            if (!_sp.IsOpen)
            {
                _sp.Open();
            }
        }

        public void Close()
        {
            _sp.Close();
        }

        public void WriteLine(string text)
        {
            _sp.WriteLine(text);
        }

        private void _sp_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            ErrorOccured(this, new ErrorEventArgs() {SerialError = e.EventType});
        }

        private void _sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // ReadLine blocks until NewLine arrives, so one data event yields at most one line;
            // any text after it stays in the port's buffer for the next ReadLine.
            string line = null;
            try
            {
                line = _sp.ReadLine();
            }
            catch (Exception exception)
            {
                // A failed read is reported here instead of being thrown. It leaves line null, so
                // nothing is raised as data.
                ErrorOccured(this, new ErrorEventArgs() {Exception = exception});
            }

            if (!string.IsNullOrEmpty(line))
            {
                DataReceived(this, new ReceivedEventArgs() {Text = line});
            }
        }
    }
}
