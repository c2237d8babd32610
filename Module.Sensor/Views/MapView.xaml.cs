using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The plant map with its areas, which can be dragged to their places, and the 3D map beside
    /// it.
    /// </summary>
    public partial class MapView : UserControl
    {
        public MapView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is MapViewModel))
                {
                    this.LoadDataContext<MapViewModel>(vm => MapDrag.Attach<Area>(this.areaMap,
                        (a, d) => new Point(a.ViewLongitude += d.X, a.ViewLatitude += d.Y),
                        a => a.MovedAction(a.ViewLongitude, a.ViewLatitude)));
                }
            };
        }
    }
}
