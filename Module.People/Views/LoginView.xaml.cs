/*
 * Login window code-behind that wires a LoginViewModel to its controls. The password box and the
 * view model's Password are kept in sync both ways, and user selection and the two check boxes
 * call view-model methods. A Pass from Authenticate closes the dialog with DialogResult true.
 */
using System.Windows;
using Infrastructure;
using Module.People.Models;
using Module.People.ViewModels;

namespace Module.People.Views
{
    /// <summary>
    /// 登录窗体：登录成功时DialogResult为true
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView()
        {
            InitializeComponent();
            this.LoadDataContext<LoginViewModel>(vm =>
            {
                //密码框与ViewModel中的密码同步
                pwdBox.Password = vm.Password ?? "";
                pwdBox.PasswordChanged += (s, e) => vm.Password = pwdBox.Password;
                vm.PropertyChanged += (s, e) =>
                {
                    // The inequality check stops a loop, since writing the box raises
                    // PasswordChanged, which writes back to the view model.
                    if (e.PropertyName == "Password" && pwdBox.Password != vm.Password)
                    {
                        pwdBox.Password = vm.Password ?? "";
                    }
                };

                cboUser.SelectionChanged += (s, e) => vm.LoginNameChangedCommand.Execute(cboUser.SelectedItem);
                chkRememberPwd.Click += (s, e) => vm.RememberPwd();
                chkAutoLogin.Click += (s, e) => vm.AutoLogin();
                btnLogin.Click += (s, e) =>
                {
                    if (vm.Authenticate() == AuthenticationResult.Pass)
                    {
                        this.DialogResult = true;
                    }
                };
            });
        }
    }
}
