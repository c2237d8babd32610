/*
 * Decorator that catches exceptions from Open and WriteLine, logs each one with all its inner
 * exceptions, and hands it to the wrapped port's error event when that port can raise one. Errors
 * reported by the wrapped port that carry an exception are raised again from here with new event
 * args, in addition to the base class forwarding every error as it is.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Module.Portable.Transmission
{
    class ExceptionHandlingSerialPort : SerialPortDecoratorBase
    {
        public ExceptionHandlingSerialPort(ISerialPort sp)
            : base(sp)
        {
            sp.ErrorOccured += sp_ErrorOccured;
        }

        private void sp_ErrorOccured(object sender, ErrorEventArgs e)
        {
            if (e.Exception != null)
            {
                RaiseErrorOccured(e.Exception);
            }
        }

        public override void Open()
        {
            TryExecute(base.Open);
        }

        public override void WriteLine(string text)
        {
            TryExecute(() => base.WriteLine(text));
        }

        void TryExecute(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                TryRaiseErrorOccured(ex);
                LogException(ex);
            }
        }

        private void TryRaiseErrorOccured(Exception exception)
        {
            // With BasicSerialPort underneath, as SerialPortCreator builds the stack, this cast
            // fails and the exception is only logged.
            var canRaise = _sp as IRaiseErrorOccured;
            if (canRaise != null)
            {
                canRaise.RaiseErrorOccured(new ErrorEventArgs() {Exception = exception});
            }
        }

        private static void LogException(Exception exception)
        {
            Logger.Write(exception);

            // This writes one log entry per nesting level, outermost first.
            if (exception.InnerException != null)
            {
                LogException(exception.InnerException);
            }
        }
    }
}
