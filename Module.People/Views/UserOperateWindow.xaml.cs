/*
 * Add/edit user dialog. ShowWindow loads a UserOperateViewModel and, for a non-null user, loads
 * that user for editing. It links the password box to the edited copy and makes Save close the
 * window with SaveUser's message, then opens the window modally.
 */
using Infrastructure;
using Infrastructure.Base;
using Module.People.Models;
using Module.People.ViewModels;

namespace Module.People.Views
{
    /// <summary>
    /// 添加/修改用户窗体：保存后关闭，WindowClosed的sender为结果信息
    /// </summary>
    public partial class UserOperateWindow : WindowBase
    {
        public UserOperateWindow()
        {
            InitializeComponent();
        }

        public void ShowAddWindow()
        {
            ShowWindow(null);
        }

        public void ShowEditWindow(User user)
        {
            ShowWindow(user);
        }

        private void ShowWindow(User user)
        {
            this.LoadDataContext<UserOperateViewModel>(vm =>
            {
                if (user != null)
                {
                    vm.LoadUser(user);
                }
                pwdBox.Password = vm.CurrentUser.Password ?? "";
                pwdBox.PasswordChanged += (s, e) => vm.CurrentUser.Password = pwdBox.Password;
                // The window closes with SaveUser's message whether the save succeeded or failed.
                btnSave.Click += (s, e) => this.WindowClose(vm.SaveUser());
            });
            this.ShowDialog();
        }
    }
}
