/*
 * Unlock dialog that copies the typed password into an UnLockViewModel on each click and sets
 * DialogResult true when UnLock succeeds; otherwise the window stays open.
 */
using System.Windows;
using Infrastructure;
using Module.People.ViewModels;

namespace Module.People.Views
{
    /// <summary>
    /// 解锁窗体：输入当前用户的密码时DialogResult为true
    /// </summary>
    public partial class UnLockWindow : Window
    {
        public UnLockWindow()
        {
            InitializeComponent();
            this.LoadDataContext<UnLockViewModel>(vm =>
            {
                btnUnLock.Click += (s, e) =>
                {
                    vm.Password = pwdBox.Password;
                    if (vm.UnLock())
                    {
                        this.DialogResult = true;
                    }
                };
            });
        }
    }
}
