using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// Sensor messages by position (containing or exact), state and dates, paged, printed or
    /// exported.
    /// </summary>
    public partial class HistoryQueryView : UserControl
    {
        public HistoryQueryView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                // Loaded fires on every display, but the view model and handlers are set up only
                // once.
                if (!(DataContext is HistoryQueryViewModel))
                {
                    this.LoadDataContext<HistoryQueryViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        vm.InitDGListHeader(this.dgList);
                        // Column headers are set in code, so they are set again after each
                        // language change.
                        SensorLang.LanguageChanged += (a, b) => vm.InitDGListHeader(this.dgList);
                        // rbBlur checked means a containing match on position; unchecked means an
                        // exact match.
                        this.rbBlur.Checked += (b, e) => vm.QueryModeChange(true);
                        this.rbBlur.Unchecked += (b, e) => vm.QueryModeChange(false);
                        this.btnPrint.Click += (b, e) => vm.PrintMsg();
                        this.btnExport.Click += (b, e) => vm.OpenExportHistoryWindow();
                        // Any double-click in the grid passes the selected item, which is null
                        // when nothing is selected.
                        this.dgList.MouseDoubleClick += (b, e) => vm.SensorDetailShow(this.dgList.SelectedItem);
                    });
                }
            };
        }
    }
}
