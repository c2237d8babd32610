/*
 * Fills tab 0 with AreaManageView and tab 1 with UserManageView, each only when first selected.
 */
using System.Windows.Controls;
using Module.People.Views;
using Module.Sensor.Views;

namespace Shell.ViewModels
{
    public class ManageViewModel : ShellViewModelBase
    {
        public void TabSelectionChanged(TabControl tabCtrl)
        {
            ShowTabView(tabCtrl, typeof(AreaManageView), typeof(UserManageView));
        }
    }
}
