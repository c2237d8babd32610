/*
 * Shows an activation window as a modal dialog and returns its result. Controls are wired inside
 * the Loaded handler once the view model is supplied. The dialog returns true only after a
 * successful activation; closing any other way returns false.
 */
using Infrastructure;
using Shell.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace Shell.Views
{
    /// <summary>
    /// ActivationView.xaml 的交互逻辑
    /// </summary>
    public partial class ActivationView : Window
    {
        public ActivationView()
        {
            this.InitializeComponent();
        }

        public bool? ShowWindow()
        {
            this.Loaded += (s, e) =>
            {
                this.LoadDataContext<ActivationViewModel>(vm =>
                {
                    this.btnClose.Click += (sender, arg) => this.Close();
                    this.btnCancel.Click += (sender, arg) => this.Close();
                    this.borderTitle.MouseMove += (sender, eventArg) =>
                    {
                        // DragMove works only while the left button is held, so the check keeps
                        // the window from moving on other mouse movement.
                        if (eventArg.LeftButton == MouseButtonState.Pressed)
                            this.DragMove();
                    };
                    this.btnActivate.Click += (sender, arg) =>
                    {
                        // When activation fails, the window stays open so the user can retry or
                        // cancel.
                        if (vm.Active())
                        {
                            this.DialogResult = true;
                            this.Close();
                        }
                    };
                });
            };
            this.ShowActivated = true;
            // ShowDialog blocks until the window closes, and Loaded fires while it is showing.
            return this.ShowDialog();
        }
    }
}
