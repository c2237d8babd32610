using System;
using System.Windows;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Runs work on the UI thread of the application; without an application, on the caller's.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        public static void DispatcherInvoke(Action action)
        {
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once.
        /// </summary>
        public static void DispatcherBeginInvoke(Action action)
        {
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher == null)
                action();
            else
                dispatcher.BeginInvoke(action);
        }
    }
}
