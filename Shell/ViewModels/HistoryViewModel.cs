/*
 * Fills the history tab, on its first selection, with the view registered as HistoryQueryView.
 */
using System.Windows.Controls;
using Module.Sensor.Views;

namespace Shell.ViewModels
{
    public class HistoryViewModel : ShellViewModelBase
    {
        public void TabSelectionChanged(TabControl tabCtrl)
        {
            ShowTabView(tabCtrl, typeof(HistoryQueryView));
        }
    }
}
