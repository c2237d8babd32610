using System.Windows;
using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    public partial class SensorMoveWindow : WindowBase
    {
        public SensorMoveWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows modally the choice of the area that the checked sensors of currentArea move to;
        /// a done move closes the window with its message.
        /// </summary>
        public void ShowMoveWindow(Area currentArea, Window owner)
        {
            this.ParentWindow = owner;
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<SensorMoveViewModel>(vm =>
                {
                    vm.CurrentArea = currentArea;
                    this.btnOK.Click += (b, e) =>
                    {
                        if (vm.MoveSensorsTo())
                        {
                            this.WindowClose(vm.LangConfig.MovedLabel);
                        }
                    };
                });
            };
            this.ShowDialog();
        }
    }
}
