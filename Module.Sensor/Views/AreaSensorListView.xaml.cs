using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// One area's sensors as a list, shown in the AreaSensorListRegion in place of the tiles.
    /// </summary>
    public partial class AreaSensorListView : UserControl
    {
        private Area area;

        public AreaSensorListView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is AreaSensorListViewModel))
                {
                    this.LoadDataContext<AreaSensorListViewModel>(vm =>
                    {
                        vm.ShowAreaList(this.area);
                        vm.InitDGListHeader(this.dgList);
                        SensorLang.LanguageChanged += (a, b) => vm.InitDGListHeader(this.dgList);
                        this.btnAll.Click += (b, e) => vm.ShowAllList();
                        this.dgList.MouseDoubleClick += (b, e) => vm.SensorDetailShow(this.dgList.SelectedItem);
                    });
                }
            };
        }

        /// <summary>
        /// Shows the area's sensors, now or once the view is loaded.
        /// </summary>
        public void ShowArea(Area area)
        {
            this.area = area;
            var vm = DataContext as AreaSensorListViewModel;
            if (vm != null)
            {
                vm.ShowAreaList(area);
            }
        }
    }
}
