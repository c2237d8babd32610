/*
 * Code-behind for the activation dialog. ShowWindow hooks Loaded and only then calls ShowDialog,
 * so the ActivationViewModel is attached and both buttons are wired as the window loads. The
 * dialog returns with DialogResult true only after a successful activation.
 */
#region

using System.Windows;
using Infrastructure;
using Infrastructure.Base;
using Shell.ViewModels;

#endregion

namespace Shell.Views
{
    /// <summary>
    /// ActivateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ActivateWindow
    {
        public ActivateWindow()
        {
            InitializeComponent();
        }

        public void ShowWindow()
        {
            // Must be attached before ShowDialog, which blocks until the window closes; a handler
            // added after it would never run while the window is shown.
            Loaded += delegate
                          {
                              this.LoadDataContext<ActivationViewModel>(vm =>
                                                                            {
                                                                                vm.CurrentWindow = this;
                                                                                vm.WindowTitle = vm.LangConfig.ActivateButtonLabel;
                                                                                // Cancel closes without setting DialogResult, so
                                                                                // ShowDialog returns false.
                                                                                btnCancel.Click += (e, s) => Close();
                                                                                btnActivate.Click += (v, r) =>
                                                                                                         {
                                                                                                             // When Active returns false, the window stays open
                                                                                                             // so the user can try again.
                                                                                                             if (vm.Active())
                                                                                                             {
                                                                                                                 DialogResult = true;
                                                                                                                 Close();
                                                                                                             }
                                                                                                         };
                                                                            });
                          };
            ShowDialog();
        }
    }
}
