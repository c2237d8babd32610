using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The state tiles over the area sensor lists, which are shown in the AreaSensorListRegion.
    /// </summary>
    public partial class AreaMonitorView : UserControl
    {
        public AreaMonitorView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is AreaMonitorViewModel))
                {
                    this.LoadDataContext<AreaMonitorViewModel>(vm => vm.ShowAreaList());
                }
            };
        }
    }
}
