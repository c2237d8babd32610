using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// One expander per link (its Uid is the link id) to pick a sensor and send it the diagnosis
    /// command, with the traffic list; the sent and received data columns show in privileged mode.
    /// </summary>
    public partial class DiagnoseView : UserControl
    {
        public DiagnoseView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is DiagnoseViewModel))
                {
                    this.LoadDataContext<DiagnoseViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        vm.DGList = this.dgList;
                        vm.InitDGListHeader(this.dgList);
                        SensorLang.LanguageChanged += (a, b) => vm.InitDGListHeader(this.dgList);
                        this.linkList.AddHandler(Expander.ExpandedEvent, new RoutedEventHandler((b, e) =>
                        {
                            vm.ExpanderExpandedCommand.Execute(e.OriginalSource);
                            // The sensor list picks its first sensor before its link is chosen, so
                            // that pick is applied now.
                            var sensorList = (ListBox)((Panel)((Expander)e.OriginalSource).Content).Children[0];
                            vm.SelectedDiagnoseSensorCommand.Execute(sensorList.SelectedItem);
                        }));
                        this.btnPing.Click += (b, e) => vm.CmdPing();
                    });
                }
            };
        }

        private void SensorSelected(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as DiagnoseViewModel;
            if (vm != null)
            {
                vm.SelectedDiagnoseSensorCommand.Execute(((ListBox)sender).SelectedItem);
            }
        }
    }
}
