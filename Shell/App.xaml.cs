/*
 * Starts the WPF shell as a single instance per user session. A named mutex under the Local\
 * prefix detects a copy that is already running; that later copy shows a message and exits with
 * code 0. The first copy runs the bootstrapper, then maximizes and shows
 * Application.Current.MainWindow; any exception during that start is logged and the process exits
 * with code 1. Unhandled exceptions from the UI dispatcher and from the app domain are logged for
 * the rest of the run.
 */
using Infrastructure;
using Shell.Models;
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using CommonServiceLocator;
using Unity;
using Infrastructure.Views;

namespace Shell
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a field so the mutex handle stays open for the whole run. The named object
        /// exists while any handle to it is open, so later launches still get createdNew false even
        /// though ownership is released right after creation.
        /// </summary>
        private Mutex m_Mutex;

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                InfUtility.WriteExpLog(e.ExceptionObject as Exception);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Setting Handled keeps the application running after an exception on the UI thread. The
        /// empty catch stops a logging failure from raising a new exception inside the handler.
        /// </summary>
        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                InfUtility.WriteExpLog(e.Exception);
                e.Handled = true;
            }
            catch
            {
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Assembly assembly = Assembly.GetExecutingAssembly();
            bool createdNew = false;
            string mutexName = string.Format(CultureInfo.InvariantCulture, "Local\\{{{0}}}{{{1}}}", new object[] { assembly.GetType().GUID, assembly.GetName().Name });
            // createdNew is true only when this call created the mutex; any other instance already
            // holding the name makes it false.
            this.m_Mutex = new Mutex(true, mutexName, out createdNew);
            if (createdNew)
            {
                this.m_Mutex.ReleaseMutex();
                try
                {
                    base.OnStartup(e);
                    Bootstrapper bootstrapper = new Bootstrapper();
                    bootstrapper.Run();
                    // These lines need Run to have set MainWindow; if it is null, the access
                    // throws and the catch below exits with code 1.
                    System.Windows.Application.Current.MainWindow.MaxHeight = System.Windows.Forms.SystemInformation.WorkingArea.Height;
                    System.Windows.Application.Current.MainWindow.MaxWidth = System.Windows.Forms.SystemInformation.WorkingArea.Width;
                    System.Windows.Application.Current.MainWindow.WindowState = WindowState.Maximized;
                    System.Windows.Application.Current.MainWindow.Show();
                    System.Windows.Application.Current.MainWindow.ShowActivated = true;
                }
                catch (Exception ex)
                {
                    // A failed start is logged and ends the process, which frees the mutex name for
                    // the next launch.
                    InfUtility.WriteExpLog(ex);
                    Environment.Exit(1);
                }
            }
            else
            {
                MessageBox.Show(ShellLang.Instance.SingleRunLabel);
                Environment.Exit(0);
            }
        }
    }
}
