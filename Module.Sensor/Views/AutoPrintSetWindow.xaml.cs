using System.Windows;
using System.Windows.Controls.Primitives;
using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    public partial class AutoPrintSetWindow : WindowBase
    {
        public AutoPrintSetWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the auto-print settings modally; saving closes the window with its message.
        /// </summary>
        public void ShowWindow()
        {
            // The view model loads on Loaded, after ShowDialog starts. Each call adds another
            // handler, so call this once per window.
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<AutoPrintSetViewModel>(vm =>
                {
                    // The command takes the state's index in the list as text.
                    this.stateList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((b, e) =>
                    {
                        var state = ((FrameworkElement)e.OriginalSource).DataContext as SensorState;
                        // If the state is not in the list, IndexOf gives -1 and "-1" is sent.
                        vm.PrintStateSelectedCommand.Execute(vm.AllSensorStates.IndexOf(state).ToString());
                    }));
                    this.btnSave.Click += (b, e) =>
                    {
                        vm.SaveInfo();
                        // The message passed to WindowClose becomes the result the caller
                        // receives.
                        this.WindowClose(vm.InfLang.SaveLabel + vm.InfLang.SucceedLabel);
                    };
                });
            };
            this.ShowDialog();
        }
    }
}
