/*
 * Fills the three monitor tabs, each when first selected, with AreaMonitorView, MapView and
 * StatisticsReportView in tab order.
 */
using System.Windows.Controls;
using Module.Sensor.Views;

namespace Shell.ViewModels
{
    public class MonitorViewModel : ShellViewModelBase
    {
        public void TabSelectionChanged(TabControl tabCtrl)
        {
            ShowTabView(tabCtrl, typeof(AreaMonitorView), typeof(MapView), typeof(StatisticsReportView));
        }
    }
}
