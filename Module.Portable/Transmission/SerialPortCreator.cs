/*
 * Builds the standard stack: writes pass through buffering, logging and exception handling before
 * reaching the real port, and received lines travel back the other way.
 */
namespace Module.Portable.Transmission
{
    class SerialPortCreator
    {
        public static ISerialPort Create()
        {
            var port = new BasicSerialPort();
            var handlingPort = new ExceptionHandlingSerialPort(port);
            var loggedPort = new LoggedSerialPort(handlingPort);
            return new BufferedSerialPort(loggedPort);
        }
    }
}
