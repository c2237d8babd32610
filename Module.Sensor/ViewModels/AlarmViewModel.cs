/*
 * Drives the alarm window: it shows the mediator's alarm sensors filtered by area and keeps a
 * running count of all alarm sensors. The area list, the filtered sensor list and the count all
 * come from the shared SensorMediator singleton, so this view model mainly passes the user's area
 * choice to the mediator and then updates the highlight state. AreaFilter and InitAlarmOrg keep
 * currentSelectedAreaId in step with the mediator's CurrentAlarmAreaId, and the mediator's list is
 * rebuilt only when the two differ. Area id 0 stands for the total entry, which covers every area.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Module.Sensor.Models;
using Module.Sensor.Views;
using Microsoft.Practices.Prism.Commands;

namespace Module.Sensor.ViewModels
{
    public class AlarmViewModel : SensorViewModelBase
    {
        /// <summary>
        /// Area picked in this window; 0, the default, means the total entry is selected rather
        /// than a single area.
        /// </summary>
        private int currentSelectedAreaId;
        /// <summary>
        /// Selection marker of the total entry; it is switched together with each area's own
        /// SelectedImgVisibility and AreaNameColor so the highlight moves between the total entry
        /// and the areas.
        /// </summary>
        public Visibility TotalSelectedImgVisibility
        {
            get => _TotalSelectedImgVisibility;
            set
            {
                _TotalSelectedImgVisibility = value;
                RaisePropertyChanged("TotalSelectedImgVisibility");
            }
        }
        private Visibility _TotalSelectedImgVisibility;

        /// <summary>
        /// Colour as an ARGB hex string: "#FFFFFFFF" (white) marks the selected entry and
        /// "#FF555555" (grey) marks the others.
        /// </summary>
        public string TotalAreaNameColor
        {
            get => _TotalAreaNameColor;
            set
            {
                _TotalAreaNameColor = value;
                RaisePropertyChanged("TotalAreaNameColor");
            }
        }
        private string _TotalAreaNameColor;

        public int AllAlarmSensorCount
        {
            get => _AllAlarmSensorCount;
            set
            {
                _AllAlarmSensorCount = value;
                RaisePropertyChanged("AllAlarmSensorCount");
            }
        }
        private int _AllAlarmSensorCount;

        public ObservableCollection<Area> AlarmAreas { get; set; }

        public ObservableCollection<Sensor.Models.Sensor> AlarmShowingSensors { get; set; }

        public DelegateCommand<object> AreaFilterCommand { get; set; }

        /// <summary>
        /// The collections are taken by reference from the mediator, so changes the mediator makes
        /// show here without copying. The count is refreshed on every change of AlarmSensors
        /// through the handler below.
        /// </summary>
        public AlarmViewModel()
        {
            TotalSelectedImgVisibility = Visibility.Visible;
            TotalAreaNameColor = "#FFFFFFFF";
            this.WindowTitle = InfLang.AlarmButton.Name;

            this.AlarmAreas = SensorMediator.Instance.Areas;
            this.AlarmShowingSensors = SensorMediator.Instance.AlarmShowingSensors;
            this.AllAlarmSensorCount = SensorMediator.Instance.AlarmSensors.Count;

            SensorMediator.Instance.AlarmSensors.CollectionChanged +=
                delegate
                {
                    this.AllAlarmSensorCount = SensorMediator.Instance.AlarmSensors.Count;
                };

            this.AreaFilterCommand = new DelegateCommand<object>(this.AreaFilter);
        }

        /// <summary>
        /// Assumes the grid has at least six columns in this order; a null grid is ignored.
        /// </summary>
        public void InitDGListHeader(DataGrid dg)
        {
            if (dg == null)
                return;

            dg.Columns[0].Header = LangConfig.EqupNoLabel;
            dg.Columns[1].Header = LangConfig.EqupPositionLabel;
            dg.Columns[2].Header = LangConfig.AreaNameLabel;
            dg.Columns[3].Header = LangConfig.MonitorObjLabel;
            dg.Columns[4].Header = LangConfig.GasConcentrationLabel;
            dg.Columns[5].Header = LangConfig.SensorStateLabel;
        }

        /// <summary>
        /// The argument goes through Convert.ToInt32, so null or "0" selects the total entry.
        /// Picking the entry already selected returns at once, so while currentSelectedAreaId is 0,
        /// selecting 0 also returns here without calling InitAlarmOrg.
        /// </summary>
        public void AreaFilter(object oId)
        {
            var orgId = System.Convert.ToInt32(oId);
            if (currentSelectedAreaId == orgId)
            {
                return;
            }

            if (orgId == 0)
            {
                InitAlarmOrg();
                return;
            }

            this.currentSelectedAreaId = orgId;

            #region

            // The mediator keeps its own current area. The sensor list is rebuilt, by passing
            // every sensor to AlarmShowingSensorsAddSwitch, only when the mediator is not already
            // on this area.
            if (currentSelectedAreaId != SensorMediator.Instance.CurrentAlarmAreaId)
            {
                SensorMediator.Instance.CurrentAlarmAreaId = this.currentSelectedAreaId;
                foreach (var sensor in SensorMediator.Instance.AllSensors)
                {
                    SensorMediator.Instance.AlarmShowingSensorsAddSwitch(sensor);
                }
            }
            #endregion

            TotalSelectedImgVisibility = Visibility.Collapsed;
            TotalAreaNameColor = "#FF555555";

            // Example: moving from area 3 to area 5 greys area 3 and whitens area 5. If the id is
            // not in AlarmAreas, the area highlights stay as they were while the total entry is
            // still greyed.
            var area = AlarmAreas.FirstOrDefault(v => v.AreaId == orgId);
            if (area != null)
            {
                foreach (var org in AlarmAreas)
                {
                    org.AreaNameColor = "#FF555555";
                    org.SelectedImgVisibility = Visibility.Collapsed;
                }
                area.AreaNameColor = "#FFFFFFFF";
                area.SelectedImgVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Resets the filter to all areas, syncs the mediator in the same way as AreaFilter, then
        /// highlights the total entry and greys every area.
        /// </summary>
        public void InitAlarmOrg()
        {
            currentSelectedAreaId = 0;
            #region

            if (currentSelectedAreaId != SensorMediator.Instance.CurrentAlarmAreaId)
            {
                SensorMediator.Instance.CurrentAlarmAreaId = currentSelectedAreaId;
                foreach (var sensor in SensorMediator.Instance.AllSensors)
                {
                    SensorMediator.Instance.AlarmShowingSensorsAddSwitch(sensor);
                }
            }
            #endregion

            TotalSelectedImgVisibility = Visibility.Visible;
            TotalAreaNameColor = "#FFFFFFFF";
            foreach (var area in AlarmAreas)
            {
                area.AreaNameColor = "#FF555555";
                area.SelectedImgVisibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Ignores anything that is not a Sensor; the detail window is opened with this window as
        /// its owner.
        /// </summary>
        public void SensorDetailShow(object obj)
        {
            var sensor = obj as Sensor.Models.Sensor;
            if (sensor != null)
            {
                var sensorOperateWindow = new SensorOperateWindow();
                sensorOperateWindow.ShowWindow(sensor, this.CurrentWindow);
            }
        }

    }
}
