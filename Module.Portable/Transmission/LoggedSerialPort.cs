/*
 * Decorator that writes every sent and received line to the logger under category "sp". It also
 * logs the exceptions carried by the wrapped port's errors under "general".
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Module.Portable.Transmission
{
    public class LoggedSerialPort : SerialPortDecoratorBase
    {
        public LoggedSerialPort(ISerialPort port)
            : base(port)
        {
            port.ErrorOccured += port_ErrorOccured;
        }

        private void port_ErrorOccured(object sender, ErrorEventArgs e)
        {
            if (e.Exception != null)
            {
                Logger.Write(e.Exception, "general");
            }
        }

        public override void WriteLine(string text)
        {
            base.WriteLine(text);

            // The entry is logged only after the write returns, so a write that throws leaves no
            // tx entry. The title joins direction, port and baud rate, e.g. "tx,COM3,9600".
            var entry = new LogEntry
                            {
                                Categories = new[]{"sp"},
                                Title = string.Join(",", "tx",
                                    _sp.PortName,
                                    _sp.BaudRate),
                                Message = text
                            };
            Logger.Write(entry);
        }

        protected override void SerialPort_DataReceived(object sender, ReceivedEventArgs e)
        {
            var entry = new LogEntry
                            {
                                Categories = new[] { "sp" }, 
                                Title = string.Join(",", "rx",
                                        _sp.PortName,
                                        _sp.BaudRate),
                                Message = e.Text
                            };
            Logger.Write(entry);

            // Logging first means the rx entry is written before any outer handler runs.
            base.SerialPort_DataReceived(sender, e);
        }
    }
}
