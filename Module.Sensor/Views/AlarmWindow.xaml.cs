using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The sensors in alarm, all areas first or one area at a time; shown with ShowDialog.
    /// </summary>
    public partial class AlarmWindow : WindowBase
    {
        public AlarmWindow()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<AlarmViewModel>(vm =>
                {
                    vm.InitAlarmOrg();
                    vm.InitDGListHeader(this.dgList);
                    this.dgList.MouseDoubleClick += (b, e) => vm.SensorDetailShow(this.dgList.SelectedItem);
                });
            };
        }
    }
}
