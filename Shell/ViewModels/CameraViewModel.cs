/*
 * Fills the camera page's selected tab with the camera management view the first time it is
 * selected.
 */
using System.Windows.Controls;
using Module.Camera.Views;

namespace Shell.ViewModels
{
    public class CameraViewModel : ShellViewModelBase
    {
        public void TabSelectionChanged(TabControl tabCtrl)
        {
            ShowTabView(tabCtrl, typeof(CameraManageView));
        }
    }
}
