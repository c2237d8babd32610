/*
 * Drives the main shell window. On the first Loaded it obtains a ShellViewModel, creates the
 * sensor instances, opens the Portable content view and wires the toolbar buttons to view model
 * calls. Constructor-level handlers run a More panel with a nested language panel; the panels open
 * on click or hover and collapse on any left mouse-up over the window or when an item is chosen.
 * Every exit path, whether confirmed in a message box or following a declined re-login, goes
 * through MainWinClose.
 */
using Infrastructure;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using CommonServiceLocator;
using Unity;
using Module.Camera;
using Module.People.Views;
using Module.Sensor;
using Module.Sensor.Views;
using Shell.Models;
using Shell.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Shell.Views
{
    /// <summary>
    /// ShellView.xaml 的交互逻辑
    /// </summary>
    public partial class ShellView : Window
    {
        private string privilegedCode = "";
        private bool isOpenPrivilege;

        public ShellView()
        {
            this.InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                // The type check stops a repeated Loaded from creating the sensor instances again
                // and from attaching a second handler to every button.
                if (this.DataContext is ShellViewModel)
                    return;

                this.LoadDataContext<ShellViewModel>(vm =>
                {
                    SensorMediator.Instance.CreateInstances();

                    vm.ChangeContentView("Portable");
                    // The toggles' bindings have updated the view model before Click is raised.
                    btnSound.Click += (s, e) => vm.IsOpenAlarmVoice();
                    btnFullScreen.Click += (s, e) => vm.FullScreen();
                    btnLock.Click += (s, e) => vm.LockScreen();
                    btnUnLock.Click += (s, e) => vm.LockScreen();
                    btnAlarm.Click += (s, e) => vm.OpenAlarmWindow();
                    btnActivate.Click += (s, e) => vm.OpenActivateWindow();
                    btnChn.Click += (s, e) => {
                        MorePanelHide();
                        // ChangeLangStyle switches only when the code differs from the current
                        // one, but the prompt below is shown in either case.
                        ChangeLangStyle("zh-Hans");
                        vm.ShowPrompt(vm.ShellConfig.ChineseLabel);
                    };

                    btnEng.Click += (s, e) => {
                        MorePanelHide();
                        ChangeLangStyle("en");
                        vm.ShowPrompt(vm.ShellConfig.EnglishLabel);
                    };

                    btnTopPrintSet.Click += (button, clickArgs) => {
                        AutoPrintSetWindow printSetWindow = new AutoPrintSetWindow();
                        // The prompt text is whatever the closed event's sender returns from
                        // ToString.
                        printSetWindow.WindowClosed += (s, e) => {
                            vm.ShowPrompt(s.ToString());
                        };
                        printSetWindow.ShowWindow();
                    };

                    // This button shows the exit confirmation, not a print setting, and closes the
                    // application only on an OK result.
                    btnAutoPrintSet.Click += (s, e) => {
                        MorePanelHide();
                        MessageBoxWindow messageBoxWin = new MessageBoxWindow(new MessageBoxViewModel { ParentWindow = this, MessageBoxText = vm.LangConfig.ExitSystemLabel, MsgBoxBtnType = InfMessageBoxButton.OK});
                        messageBoxWin.ShowDialog();
                        if (messageBoxWin.Result == InfMessageBoxResult.OK)
                            MainWinClose();
                    };

                    TopCloseBtn.Click += (s, e) => {
                        MessageBoxWindow messageBoxWin = new MessageBoxWindow(new MessageBoxViewModel { ParentWindow = this, MessageBoxText = vm.LangConfig.ExitSystemLabel, MsgBoxBtnType = InfMessageBoxButton.OK});
                        messageBoxWin.ShowDialog();
                        if (messageBoxWin.Result == InfMessageBoxResult.OK)
                            MainWinClose();
                    };
                });
            };
            // Hovering any other More-panel item collapses the language submenu, and hovering
            // btnLang opens it.
            btnAutoPrintSet.MouseMove += (s, e) => { this.LangPanelHide(); };
            btnChangeUser.MouseMove += (s, e) => { this.LangPanelHide(); };
            btnAbout.MouseMove += (s, e) => { this.LangPanelHide(); };

            btnLang.MouseMove += (s, e) => { this.LangPanelShow(); };

            // AllowDrop works here as an on/off marker for the button. Leaving clears it only
            // while morePanel is collapsed, so the marker stays set while the panel is open.
            TopMoreBtn.MouseMove += (s, e) => {
                TopMoreBtn.AllowDrop = true;
            };
            TopMoreBtn.MouseLeave += (s, e) => {
                if (morePanel.Visibility == Visibility.Collapsed)
                    TopMoreBtn.AllowDrop = false;
            };
            TopMoreBtn.Click += (s, e) => { this.MorePanelShow(); };
            // Button marks its own mouse-up as handled, so clicking TopMoreBtn opens the panel
            // without this handler closing it again.
            this.MouseLeftButtonUp += (s, e) => { this.MorePanelHide(); };
            btnAbout.Click += (s, e) => {
                MorePanelHide();
                AboutWindow win = new AboutWindow();
                win.ShowDialog();
            };
            // The logout is logged and IsLogin cleared before the window hides. ShowDialog returns
            // a nullable bool, so both false and null close the application.
            btnChangeUser.Click += (s, e) => {
                MorePanelHide();
                InfUtility.WriteLog(ShellLang.Instance.LogoutLabel, true);
                InfMediator.Instance.IsLogin = false;
                this.Hide();
                LoginView loginView = ServiceLocator.Current.GetInstance<IUnityContainer>().Resolve<LoginView>();
                loginView.Topmost = true;
                if (loginView.ShowDialog() == true)
                {
                    InfUtility.WriteLog(ShellLang.Instance.LoginLabel, true);
                    this.Activate();
                    this.Show();
                }
                else
                {
                    MainWinClose();
                }
            };
            TopMinBtn.Click += (s, e) => {
                this.WindowState = System.Windows.WindowState.Minimized;
            };
        }
        /// <summary>
        /// Logs the logout, tells the camera views to stop, asks WPF to shut down, then ends the
        /// process with exit code 0 in any case.
        /// </summary>
        private void MainWinClose()
        {
            // The logout row is stored before the process ends; WaitAny does not throw when the
            // insert fails, so the exit still goes on.
            Task.WaitAny(InfUtility.WriteLog(ShellLang.Instance.LogoutLabel, true));
            CameraMediator.MainWindowClose();
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Shutdown();
            Environment.Exit(0);
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive. For example, with a current code of "en",
        /// choosing "zh-Hans" calls LanguageChange, while choosing "en" again does nothing.
        /// </summary>
        private void ChangeLangStyle(string langName)
        {
            if (!InfMediator.Instance.Config.CurrentLanguageCode.Equals(langName))
                InfMediator.Instance.LanguageChange(langName);

        }

        private void LangPanelShow()
        {
            btnLang.AllowDrop = true;
            this.langPanel.Visibility = Visibility.Visible;
        }

        private void LangPanelHide()
        {
            btnLang.AllowDrop = false;
            this.langPanel.Visibility = Visibility.Collapsed;
        }

        private void MorePanelShow()
        {
            TopMoreBtn.AllowDrop = true;
            this.morePanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The language panel is collapsed together with morePanel so the submenu is never left
        /// open without its parent.
        /// </summary>
        private void MorePanelHide()
        {
            TopMoreBtn.AllowDrop = false;
            this.morePanel.Visibility = Visibility.Collapsed;
            btnLang.AllowDrop = false;
            this.langPanel.Visibility = Visibility.Collapsed;
        }

        private void ShellView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
