/*
 * Supplies the 2D map view with the configured map URI and the mediator's shared area and
 * sensor-state collections. It offers two commands: one opens an area window for an area id, the
 * other a sensor-state window for a state id. Both ids arrive as strings from the view. The map
 * URI is reassigned on configuration changes only when it differs.
 */
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Models;
using Module.Sensor.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Module.Sensor.ViewModels
{
    public class MapViewModel : SensorViewModelBase
    {
        String mapUri;
        public String MapUri
        {
            get { return mapUri; }
            set { mapUri = value; RaisePropertyChanged("MapUri"); }
        }

        public ObservableCollection<Area> Areas { get; set; }
        public ObservableCollection<SensorState> SensorStates { get; set; }

        public DelegateCommand<string> ShowSensorAreaCommand { get; set; }
        public DelegateCommand<string> ShowSensorStateWindowCommand { get; set; }

        public MapViewModel()
            : base()
        {
            MapUri = Configuration.Instance.MapUri;
            Areas = SensorMediator.Instance.Areas;
            SensorStates = SensorMediator.Instance.BasicSensorStates;

            ShowSensorAreaCommand = new DelegateCommand<string>(ShowSensorArea);
            ShowSensorStateWindowCommand = new DelegateCommand<string>(ShowSensorStateWindow);

            // Compares against the current URI, so an unrelated configuration change raises no
            // notification and the map is not reloaded.
            Configuration.ConfigChanged += (_, __) =>
            {
                if (!MapUri.Equals(Configuration.Instance.MapUri))
                {
                    MapUri = Configuration.Instance.MapUri;
                }
            };
        }

        public void ShowSensorArea(String strAreaId)
        {
            SensorAreaWindow sensorAreaWindow = new SensorAreaWindow();
            // The id must be numeric text, or Convert.ToInt32 throws. An id with no matching area
            // opens nothing, although the window object is already constructed.
            int areaId = Convert.ToInt32(strAreaId);
            Area area = SensorMediator.Instance.Areas.FirstOrDefault(v => v.AreaId == areaId);
            if (area != null)
            {
                sensorAreaWindow.ShowWindow(area);
            }
        }

        //压力，甲烷，氧浓度，温度，风速 窗口弹出
        public void ShowSensorStateWindow(String stateId)
        {
            SensorStateWindow sensorStateWindow = new SensorStateWindow();
            // Same conversion rule as ShowSensorArea: non-numeric text throws and null gives 0.
            sensorStateWindow.ShowWindow(Convert.ToInt32(stateId));
        }
    }
}
