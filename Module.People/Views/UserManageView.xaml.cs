/*
 * User management view whose view model is created on the first Loaded event. The view model is
 * given the hosting window and the grid, and is tied to the add button and to language changes so
 * the grid's column headers are rebuilt.
 */
using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.People.Models;
using Module.People.ViewModels;

namespace Module.People.Views
{
    /// <summary>
    /// 用户管理与操作日志查询
    /// </summary>
    public partial class UserManageView : UserControl
    {
        public UserManageView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                //每次显示都会触发Loaded，只载入一次ViewModel
                if (!(DataContext is UserManageViewModel))
                {
                    this.LoadDataContext<UserManageViewModel>(vm =>
                    {
                        // Window.GetWindow needs the control to be in a window's tree, which holds
                        // once Loaded has fired.
                        vm.CurrentWindow = Window.GetWindow(this);
                        vm.InitDGListHeader(dgList);
                        btnAdd.Click += (s, e) => vm.UserAdd();
                        //列标题在代码中设置，语言切换后重新设置
                        PeopleLang.LanguageChanged += (s, e) => vm.InitDGListHeader(dgList);
                    });
                }
            };
        }
    }
}
