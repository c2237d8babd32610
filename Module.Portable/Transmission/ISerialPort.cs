/*
 * Contract shared by the concrete ports and the decorators, together with the event argument
 * types. A line of text goes out through WriteLine, and replies come back one line per
 * DataReceived.
 */
using System;
using System.IO.Ports;


namespace Module.Portable.Transmission
{
    public interface ISerialPort
    {
        int BaudRate { get; set; }

        string PortName { get; set; }

        string NewLine { get; set; }

        bool IsOpen { get; }

        event EventHandler<ReceivedEventArgs> DataReceived;

        event EventHandler<ErrorEventArgs> ErrorOccured;

        void Open();

        void Close();

        void WriteLine(string text);
    }

    public class ReceivedEventArgs : EventArgs
    {
        public string Text { get; set; }
    }

    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Filled when the port itself reports an error; failures caught in code fill Exception
        /// instead.
        /// </summary>
        public SerialError? SerialError { get; set; }

        public Exception Exception { get; set; }
    }
}
