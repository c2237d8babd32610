using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The 3D plant map with the area states, shown beside the flat map.
    /// </summary>
    public partial class Map3DView : UserControl
    {
        public Map3DView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is Map3DViewModel))
                {
                    this.LoadDataContext<Map3DViewModel>(null);
                }
            };
        }
    }
}
