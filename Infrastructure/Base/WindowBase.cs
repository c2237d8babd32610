using System;
using System.Windows;

namespace Infrastructure.Base
{
    /// <summary>
    /// Base of the dialog windows that report their outcome: WindowClose closes the window and
    /// raises WindowClosed with the message as sender.
    /// </summary>
    public class WindowBase : Window
    {
        public event EventHandler WindowClosed;

        /// <summary>
        /// The window this one is shown over.
        /// </summary>
        public Window ParentWindow
        {
            get { return Owner; }
            set { Owner = value; }
        }

        public void WindowClose(string message)
        {
            this.Close();
            if (WindowClosed != null)
            {
                WindowClosed(message, EventArgs.Empty);
            }
        }
    }
}
