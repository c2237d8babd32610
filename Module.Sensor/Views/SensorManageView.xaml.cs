using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The sensors by link, checked for enable, disable and delete; the selected one is edited in a
    /// copy below the list.
    /// </summary>
    public partial class SensorManageView : UserControl
    {
        public SensorManageView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is SensorManageViewModel))
                {
                    this.LoadDataContext<SensorManageViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        vm.InitListSensors();
                        vm.InitDGListHeader(this.dgList);
                        SensorLang.LanguageChanged += (a, b) => vm.InitDGListHeader(this.dgList);
                        this.dgList.SelectionChanged += (b, e) =>
                        {
                            vm.CurrentSensorInfo = this.dgList.SelectedItem as Models.Sensor;
                            if (vm.CurrentSensorInfo != null)
                            {
                                vm.CurrentSensorInfo.SetProperties(vm.EditSensorInfo);
                            }
                        };
                        this.btnDelete.Click += (b, e) => vm.DeleteSensors();
                        this.btnAdd.Click += (b, e) => vm.OpenSensorAddWindow();
                        this.btnInit.Click += (b, e) => vm.OneKeyInit();
                        this.btnEdit.Click += (b, e) => vm.EditCurrentSensor();
                        this.btnCancel.Click += (b, e) => vm.CancelEditCurrentSensor();
                        this.btnReset.Click += (b, e) => vm.ResetEditSensor();
                        this.btnSave.Click += (b, e) => vm.SaveEditSensor();
                    });
                }
            };
        }
    }
}
