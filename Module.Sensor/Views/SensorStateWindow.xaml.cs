using System.Linq;
using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    public partial class SensorStateWindow : WindowBase
    {
        public SensorStateWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows modally the sensors in the state stateId (0 for all), all areas first; the
        /// mediator's state filter is set and its list rebuilt before the window opens.
        /// </summary>
        public void ShowWindow(int stateId)
        {
            var mediator = SensorMediator.Instance;
            mediator.CurrentSensorStateId = stateId;
            mediator.CurrentStateAreaId = 0;
            foreach (var sensor in mediator.AllSensors)
            {
                mediator.SensorStateShowingSensorsAddSwitch(sensor);
            }
            mediator.ReSelectedAreaStateStatistics();

            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<SensorStateViewModel>(vm =>
                {
                    var state = mediator.BasicSensorStates.FirstOrDefault(v => v.StateId == stateId);
                    vm.WindowTitle = state == null ? "" : state.StateName;
                    vm.InitSensorStateArea();
                    vm.InitDGListHeader(this.dgList);
                    this.dgList.MouseDoubleClick += (b, e) => vm.SensorDetailShow(this.dgList.SelectedItem);
                });
            };
            this.ShowDialog();
        }
    }
}
