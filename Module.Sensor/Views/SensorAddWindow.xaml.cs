using System.Windows;
using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// Batch add: the first page sets the link, address range and limits, the second probes the
    /// range and saves the sensors found into the chosen area. Shown with ShowDialog.
    /// </summary>
    public partial class SensorAddWindow : WindowBase
    {
        public SensorAddWindow()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<SensorAddViewModel>(vm =>
                {
                    // IsSearch raises no change, so the pages are switched here after each step.
                    RoutedEventHandler showPage = (b, e) =>
                    {
                        this.settingsPanel.Visibility = vm.IsSearch ? Visibility.Collapsed : Visibility.Visible;
                        this.searchPanel.Visibility = vm.IsSearch ? Visibility.Visible : Visibility.Collapsed;
                    };
                    this.btnLast.Click += (b, e) =>
                    {
                        if (vm.IsSearch)
                        {
                            vm.LastStep();
                        }
                        else
                        {
                            this.Close();
                        }
                    };
                    this.btnNext.Click += (b, e) =>
                    {
                        if (!vm.IsSearch)
                        {
                            vm.NextStep();
                        }
                        else if (vm.SaveProbe())
                        {
                            this.WindowClose(vm.LangConfig.SavedSensorLabel);
                        }
                    };
                    this.btnLast.Click += showPage;
                    this.btnNext.Click += showPage;
                    // The toggle has already set IsProbing when Probe runs.
                    this.btnProbe.Click += (b, e) => vm.Probe();
                    // A probe still running stops at its next tick.
                    this.Closing += (b, e) => vm.IsProbing = false;
                });
            };
        }
    }
}
