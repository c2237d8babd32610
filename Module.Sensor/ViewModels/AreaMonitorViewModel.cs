/*
 * Backs the area monitor view: it exposes the mediator's basic sensor states, opens a state window
 * for a chosen state, and navigates the sensor list region back to the all-areas list.
 */
using System.Collections.ObjectModel;
using Module.Sensor.Models;
using Module.Sensor.Views;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Commands;

namespace Module.Sensor.ViewModels
{
    public class AreaMonitorViewModel : SensorViewModelBase
    {
        private IRegionManager regionManager;

        public ObservableCollection<SensorState> SensorStates { get; set; }

        public AreaMonitorViewModel(IRegionManager regionManager)
        {
            this.regionManager = regionManager;

            SensorStates = SensorMediator.Instance.BasicSensorStates;
            ShowSensorStateWindowCommand = new DelegateCommand<string>(ShowSensorStateWindow);
        }

       
        public void ShowAreaList()
        {
            // Prism picks the target view from the full type name, which is passed as a relative
            // URI.
            this.regionManager.RequestNavigate("AreaSensorListRegion",
                new System.Uri(typeof(AreaSensorAllListView).FullName, System.UriKind.Relative));
        }


        /// <summary>
        /// The state id comes from the command as a string; Convert.ToInt32 turns null into 0.
        /// </summary>
        public void ShowSensorStateWindow(string stateId)
        {
            var areaMonitorSensorStateWindow = new SensorStateWindow();
            areaMonitorSensorStateWindow.ShowWindow(System.Convert.ToInt32(stateId));
        }

        public DelegateCommand<string> ShowSensorStateWindowCommand { get; set; }
    }
}
