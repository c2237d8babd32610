/*
 * Supplies a 3D map view with the configured map URI and the mediator's shared area and
 * sensor-state collections, and opens a sensor-state window for a chosen state id. When
 * configuration reports a change, the map URI is reassigned only if it differs, so bindings reload
 * the map just on real changes.
 */
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Models;
using Module.Sensor.Views;
using System;
using System.Collections.ObjectModel;

namespace Module.Sensor.ViewModels
{
    public class Map3DViewModel : SensorViewModelBase
    {
        String mapUri;
        public String MapUri
        {
            get { return mapUri; }
            set { mapUri = value; RaisePropertyChanged("MapUri"); }
        }

        public ObservableCollection<Area> Areas { get; set; }
        public ObservableCollection<SensorState> SensorStates { get; set; }

        public DelegateCommand<string> ShowSensorStateWindowCommand { get; set; }

        public Map3DViewModel()
            : base()
        {
            MapUri = Configuration.Instance.MapUri;
            Areas = SensorMediator.Instance.Areas;
            SensorStates = SensorMediator.Instance.BasicSensorStates;

            Configuration.ConfigChanged += (_, __) =>
            {
                if (!MapUri.Equals(Configuration.Instance.MapUri))
                {
                    MapUri = Configuration.Instance.MapUri;
                }
            };

            ShowSensorStateWindowCommand = new DelegateCommand<string>(ShowSensorStateWindow);
        }

        //压力，甲烷，氧浓度，温度，风速 窗口弹出
        public void ShowSensorStateWindow(String stateId)
        {
            SensorStateWindow sensorStateWindow = new SensorStateWindow();
            // stateId must be numeric text; Convert.ToInt32 throws FormatException otherwise and
            // gives 0 for null.
            sensorStateWindow.ShowWindow(Convert.ToInt32(stateId));
        }
    }
}
