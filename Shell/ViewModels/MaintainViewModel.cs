/*
 * Fills each of four tabs, on its first selection, with the view at its index, so the list follows
 * tab order.
 */
using System.Windows.Controls;
using Module.Sensor.Views;

namespace Shell.ViewModels
{
    public class MaintainViewModel : ShellViewModelBase
    {
        public void TabSelectionChanged(TabControl tabCtrl)
        {
            ShowTabView(tabCtrl, typeof(SensorManageView), typeof(LinkManageView), typeof(NetworkSetView), typeof(SendReceiveView));
        }
    }
}
