/*
 * ISerialPort with no device behind it: it always reports open and keeps its settings as plain
 * properties. On every WriteLine it ignores the text and raises DataReceived for each line of a
 * fixed log file, in file order.
 */
using System;
using System.IO;


namespace Module.Portable.Transmission
{
    class FileSerialPort : ISerialPort
    {
        public event EventHandler<ReceivedEventArgs> DataReceived = (sender, e) => { };

        public event EventHandler<ErrorEventArgs> ErrorOccured = (sender, e) => { };

        public bool IsOpen { get { return true; } }

        public int BaudRate { get; set; }

        public string PortName { get; set; }

        public string NewLine { get; set; }

        public void Open()
        {
        }

        public void Close()
        {
        }

        public void WriteLine(string text)
        {
            using (StreamReader sr = File.OpenText(@"e:\Desktop\log\transmission.log"))
            {
                while (sr.Peek() != -1)
                {
                    string line = sr.ReadLine();
                    DataReceived(this, new ReceivedEventArgs() { Text = line });
                }
            }
        }
    }
}
