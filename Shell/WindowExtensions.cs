/*
 * Locks a window by starting a keyboard hook and sizing the window to the whole primary screen.
 * Unlocking needs an unlock dialog that returns true.
 */
using Module.People.Views;
using System.Windows;

namespace Shell
{
    public static class WindowExtensions
    {
        /// <summary>
        /// One hook is shared by every window that uses these extensions.
        /// </summary>
        static KeyboardHook KeyboardHook = new KeyboardHook();

        public static bool LockScreen(this Window window, bool isLock)
        {
            bool succeeded = false;

            if (isLock)
            {
                KeyboardHook.Hook_Start();
                GoFullScreen(window);

                succeeded = true;
            }
            else
            {
                UnLockWindow view = new UnLockWindow();
                // If the dialog is cancelled, the hook and full screen both remain and the method
                // returns false.
                if (view.ShowDialog() == true)
                {
                    KeyboardHook.Hook_Clear();
                    ExitFullScreen(window);

                    succeeded = true;
                }
                else
                {
                    succeeded = false;
                }
            }

            return succeeded;
        }

        public static void GoFullScreen(this Window window)
        {
            // Going to Normal and then back to Maximized makes the window re-maximize under the
            // new size limits.
            window.WindowState = WindowState.Normal;
            window.MaxHeight = SystemParameters.PrimaryScreenHeight;
            window.MaxWidth = SystemParameters.PrimaryScreenWidth;
            window.WindowState = WindowState.Maximized;
        }

        public static void ExitFullScreen(this Window window)
        {
            window.WindowState = WindowState.Normal;
            // The work area leaves out the taskbar, so a 1080-pixel screen with a 40-pixel taskbar
            // caps the height at 1040.
            window.MaxHeight = SystemParameters.WorkArea.Size.Height;
            window.MaxWidth = SystemParameters.WorkArea.Size.Width;
            window.WindowState = WindowState.Maximized;
        }
    }
}
