/*
 * Backs the all-areas sensor list: it exposes the mediator's areas, keeps horizontal and vertical
 * zoom levels that are saved to the configuration file, and opens area and sensor detail windows.
 * A zoom change is rounded and compared with the stored value, and only a different value is saved
 * and passed to every area so that it recomputes its size.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Module.Sensor.Models;
using Module.Sensor.Views;
using Microsoft.Practices.Prism.Commands;

namespace Module.Sensor.ViewModels
{
    public class AreaSensorAllListViewModel : SensorViewModelBase
    {
        public double HorizontalZoomLevel
        {
            get { return horizontalZoomLevel; }
            set
            {
                horizontalZoomLevel = value;
                RaisePropertyChanged("HorizontalZoomLevel");
            }
        }
        private double horizontalZoomLevel;

        public double VerticalZoomLevel
        {
            get { return verticalZoomLevel; }
            set
            {
                verticalZoomLevel = value;
                RaisePropertyChanged("VerticalZoomLevel");
            }
        }
        private double verticalZoomLevel;

        public ObservableCollection<Area> Areas { get; set; }

        /// <summary>
        /// The zoom levels start from the saved configuration, so a change call writes nothing
        /// until the user actually moves a level.
        /// </summary>
        public AreaSensorAllListViewModel()
        {
            Areas = SensorMediator.Instance.Areas;
            HorizontalZoomLevel = Configuration.Instance.HorizontalZoomLevel;
            VerticalZoomLevel = Configuration.Instance.VerticalZoomLevel;

            ShowSensorAreaCommand = new DelegateCommand<string>(ShowSensorArea);
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest whole number, with halves going to even: 3.6
        /// becomes 4 and 2.5 becomes 2. Assigning the result back snaps the bound control. If the
        /// stored level was 3, it becomes 4, the whole configuration is written to
        /// Configuration.Path, and each area's width is refreshed; an unchanged level writes
        /// nothing.
        /// </summary>
        public void HorizontalZoomLevelChange()
        {
            HorizontalZoomLevel = System.Convert.ToInt32(HorizontalZoomLevel);
            if (HorizontalZoomLevel != Configuration.Instance.HorizontalZoomLevel)
            {
                Configuration.Instance.HorizontalZoomLevel = this.HorizontalZoomLevel;
                Infrastructure.InfUtility.Serialize(Configuration.Instance,
                                                    Configuration.Path);

                foreach (var area in this.Areas)
                {
                    area.RefreshWidth();
                }
            }
        }

        /// <summary>
        /// Same steps as the horizontal change, applied to the vertical level and to each area's
        /// height.
        /// </summary>
        public void VerticalZoomLevelChange()
        {
            VerticalZoomLevel = System.Convert.ToInt32(VerticalZoomLevel);
            if (VerticalZoomLevel != Configuration.Instance.VerticalZoomLevel)
            {
                Configuration.Instance.VerticalZoomLevel = this.VerticalZoomLevel;
                Infrastructure.InfUtility.Serialize(Configuration.Instance,
                                                    Configuration.Path);

                foreach (var area in this.Areas)
                {
                    area.RefreshHeight();
                }
            }
        }

        /// <summary>
        /// The window is created before the lookup; an unknown id leaves it created but never
        /// shown.
        /// </summary>
        public void ShowSensorArea(string strAreaId)
        {
            var sensorAreaWindow = new SensorAreaWindow();
            var areaId = System.Convert.ToInt32(strAreaId);
            var area = SensorMediator.Instance.Areas.FirstOrDefault(v => v.AreaId == areaId);
            if (area != null)
            {
                sensorAreaWindow.ShowWindow(area);
            }
        }

        /// <summary>
        /// Non-sensor objects are ignored, and the detail window is opened without an owner.
        /// </summary>
        public void SensorDetailShow(object obj)
        {
            var sensor = obj as Sensor.Models.Sensor;
            if (sensor != null)
            {
                var sensorOperateWindow = new SensorOperateWindow();
                sensorOperateWindow.ShowWindow(sensor, null);
            }
        }

        public DelegateCommand<string> ShowSensorAreaCommand { get; set; }
    }
}
