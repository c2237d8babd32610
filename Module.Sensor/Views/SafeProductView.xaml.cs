using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The safe-production summary beside the area monitor, with its history, print and export.
    /// </summary>
    public partial class SafeProductView : UserControl
    {
        public SafeProductView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is SafeProductViewModel))
                {
                    this.LoadDataContext<SafeProductViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        this.btnInfo.Click += (b, e) => vm.OpenSafeHistoryWindow();
                        this.btnPrint.Click += (b, e) => vm.OpenPrintHistoryWindow();
                        this.btnExport.Click += (b, e) => vm.OpenExportHistoryWindow();
                    });
                }
                // Recounted on every showing, so alarms stored since the last one are included.
                ((SafeProductViewModel)DataContext).CountSensorAlarmByArea();
            };
        }
    }
}
