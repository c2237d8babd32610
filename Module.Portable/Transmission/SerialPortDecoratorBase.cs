/*
 * Base for ports that wrap another ISerialPort. Settings, Open and Close pass through, and the
 * constructor subscribes to the inner port's events so each received line and error is raised
 * again from this instance. Subclasses change behaviour by overriding WriteLine or
 * SerialPort_DataReceived and raise events through the protected helpers.
 */
using System;


namespace Module.Portable.Transmission
{
    public abstract class SerialPortDecoratorBase : ISerialPort, IRaiseErrorOccured
    {
        protected readonly ISerialPort _sp;

        public virtual int BaudRate
        {
            get { return _sp.BaudRate; }
            set { _sp.BaudRate = value; }
        }

        public virtual string PortName
        {
            get { return _sp.PortName; }
            set { _sp.PortName = value; }
        }

        public virtual string NewLine
        {
            get { return _sp.NewLine; }
            set { _sp.NewLine = value; }
        }

        public virtual bool IsOpen
        {
            get { return _sp.IsOpen; }
        }

        /// <summary>
        /// Empty default handlers let the Raise helpers invoke the events without null checks.
        /// </summary>
        public event EventHandler<ReceivedEventArgs> DataReceived = (sender, e) => { };

        public event EventHandler<ErrorEventArgs> ErrorOccured = (sender, e) => { };

        public SerialPortDecoratorBase(ISerialPort sp)
        {
            _sp = sp;
            _sp.DataReceived += SerialPort_DataReceived;
            _sp.ErrorOccured += SerialPort_ErrorOccured;
        }

        public virtual void Open()
        {
            if (!_sp.IsOpen)
            {
                _sp.Open();
            }
        }

        public virtual void Close()
        {
            _sp.Close();
        }


        private void SerialPort_ErrorOccured(object sender, ErrorEventArgs e)
        {
            RaiseErrorOccured(e);
        }

        /// <summary>
        /// Public for IRaiseErrorOccured, so an outer decorator can raise this instance's
        /// ErrorOccured and reach all of its subscribers.
        /// </summary>
        public void RaiseErrorOccured(ErrorEventArgs e)
        {
            ErrorOccured(this, e);
        }

        /// <summary>
        /// The default forwards the line unchanged. An override that calls neither this nor
        /// RaiseDataReceived stops the line from going further out.
        /// </summary>
        protected virtual void SerialPort_DataReceived(object sender, ReceivedEventArgs e)
        {
            RaiseDataReceived(e);
        }

        public virtual void WriteLine(string text)
        {
            // Opening here lets callers write without opening first; Open skips a port that is
            // already open.
            Open();
            _sp.WriteLine(text);
        }

        protected void RaiseDataReceived(ReceivedEventArgs e)
        {
            DataReceived(this, e);
        }

        protected void RaiseDataReceived(string response)
        {
            DataReceived(this, new ReceivedEventArgs() { Text = response });
        }

        protected void RaiseErrorOccured(Exception exception)
        {
            ErrorOccured(this, new ErrorEventArgs() {Exception = exception});
        }
    }
}
