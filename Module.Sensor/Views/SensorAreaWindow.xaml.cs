using System.Windows;
using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    public partial class SensorAreaWindow : WindowBase
    {
        public SensorAreaWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the area's map with its sensors modally; a sensor dragged by its handle keeps its
        /// new place on the map.
        /// </summary>
        public void ShowWindow(Area area)
        {
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<SensorAreaViewModel>(vm =>
                {
                    // ShowArea takes the title from CurrentArea, so it is set first.
                    vm.CurrentArea = area;
                    vm.ShowArea(area);
                    this.btnMove.Click += (b, e) => vm.MoveSelectSensor();
                    this.btnReset.Click += (b, e) => vm.ResetSelectSensor();
                    MapDrag.Attach<Models.Sensor>(this.sensorMap,
                        (s, d) => new Point(s.OrgViewLongitude += d.X, s.OrgViewLatitude += d.Y),
                        s => s.MovedAction(s.OrgViewLongitude, s.OrgViewLatitude));
                });
            };
            this.ShowDialog();
        }
    }
}
