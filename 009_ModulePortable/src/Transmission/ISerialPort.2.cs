using System;
using System.IO.Ports;

namespace Module.Portable.Transmission
{
    /// <summary>
    /// Every DataReceived subscriber gets all incoming text and must ignore replies meant for
    /// others.
    /// </summary>
    public interface ISerialPort
    {
        event EventHandler<ReceivedEventArgs> DataReceived;

        event EventHandler<ErrorEventArgs> ErrorOccured;

        bool IsOpen { get; }

        int BaudRate { get; set; }

        string PortName { get; set; }

        string NewLine { get; set; }

        void Open();

        void Close();

        void WriteLine(string text);
    }
}
