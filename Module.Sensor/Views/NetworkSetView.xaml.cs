using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The network card settings of this computer and the serial servers found, with their ports.
    /// </summary>
    public partial class NetworkSetView : UserControl
    {
        public NetworkSetView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is NetworkSetViewModel))
                {
                    this.LoadDataContext<NetworkSetViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        this.cardList.SelectionChanged += (b, e) => vm.NetworkCardChangedCommand.Execute(this.cardList.SelectedItem);
                        this.btnSearch.Click += (b, e) => vm.SearchLink();
                    });
                }
            };
        }
    }
}
