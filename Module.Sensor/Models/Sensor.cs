/*
 * Holds one sensor's display state for the map and charts, and each settable property raises a
 * change notification so bound views refresh. The constructor fills in defaults from the shared
 * configuration and from the second entry of the mediator's basic state list. Gather_Tick takes
 * polling results. It copies the reading fields, switches state through the mediator only when the
 * state id changes, and recolours the icon. It also appends a point to a rolling 150-point
 * concentration history on the UI thread. Moved, reachable through MovedAction, turns the view
 * coordinates back into unzoomed ones and saves the sensor in the background.
 */
using System;
using System.Linq;
using System.Windows;
using Gather;
using System.Collections.ObjectModel;
using Module.Sensor.Helpers;
using Infrastructure.Helpers;
using System.Threading.Tasks;
using System.IO.Ports;
using System.Windows.Media;

namespace Module.Sensor.Models
{
    public class Sensor : SensorBase
    {
        private Visibility diagBtnVisibility;

        public Visibility DiagBtnVisibility 
        { 
            get
            {
                return diagBtnVisibility;
            }
            set
            {
                diagBtnVisibility = value;
                RaisePropertyChanged("DiagBtnVisibility");
            }
        }

        private Link link;

        public Link Link 
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
                RaisePropertyChanged("Link");
            }
        }

        private Area area;

        public Area Area
        {
            get
            {
                return area;
            }
            set
            {
                area = value;
                RaisePropertyChanged("Area");
            }
        }

        private bool isManageChecked;

        public bool IsManageChecked
        {
            get
            {
                return isManageChecked;
            }
            set
            {
                isManageChecked = value;
                RaisePropertyChanged("IsManageChecked");
            }
        }

        private bool isConfirmAlarmChecked;

        public bool IsConfirmAlarmChecked
        {
            get
            {
                return isConfirmAlarmChecked;
            }
            set
            {
                isConfirmAlarmChecked = value;
                RaisePropertyChanged("IsConfirmAlarmChecked");
            }
        }

        private bool isAreaMoveChecked;

        public bool IsAreaMoveChecked
        {
            get
            {
                return isAreaMoveChecked;
            }
            set
            {
                isAreaMoveChecked = value;
                RaisePropertyChanged("IsAreaMoveChecked");
            }
        }

        private bool isRTChartShowChecked;

        public bool IsRTChartShowChecked 
        {
            get
            {
                return isRTChartShowChecked;
            }
            set
            {
                isRTChartShowChecked = value;
                RaisePropertyChanged("IsRTChartShowChecked");
            }
        }

        private bool isOrgChartShowChecked;

        public bool IsOrgChartShowChecked 
        {
            get
            {
                return isOrgChartShowChecked;
            }
            set
            {
                isOrgChartShowChecked = value;
                RaisePropertyChanged("IsOrgChartShowChecked");
            }
        }

        /// <summary>
        /// Set to Moved by the constructor; callers may replace it with another handler taking two
        /// doubles.
        /// </summary>
        public Action<Double, Double> MovedAction { get; set; }

        /// <summary>
        /// Time-ordered concentration points for the real-time chart; within this class it is
        /// changed only inside the dispatcher call in Gather_Tick.
        /// </summary>
        public ObservableCollection<SensorConcentrationAndTime> SensorConcentrationAndTimes { get; set; }

        public Sensor()
        {
            SensorConcentrationAndTimes = new ObservableCollection<SensorConcentrationAndTime>();

            MovedAction = Moved;

            Position = "";
            SensorIconWidth = Configuration.Instance.SensorIconWidth;
            SensorIconHeight = Configuration.Instance.SensorIconHeight;
            IsStopColor = "#FF4A4A4A";
            // Index 1 is the starting state for every new sensor, so the mediator's collection
            // must hold at least two entries or the indexer throws here.
            var state = SensorMediator.Instance.BasicSensorStates[1];
            StateId = state.StateId;
            SensorState = state.StateName;
            BackgroundColor = state.Color;
            IconUri = state.IconUri;

            DiagBtnVisibility = Visibility.Collapsed;
        }

        public void Moved(double longitude, double latitude)
        {
            try
            {
                // Converts the zoomed view position back to map units by dividing by the current
                // zoom level: a view longitude of 300 at zoom 1.5 is stored as 200.
                OrgLongitude = OrgViewLongitude / SensorMediator.Instance.AreaMapZoomLevel;
                OrgLatitude = OrgViewLatitude / SensorMediator.Instance.AreaMapZoomLevel;
                // The repository write runs on a task that is not awaited, so the caller returns
                // without waiting for the save.
                Task.Factory.StartNew(() => 
                {
                    SensorMediator.Instance.Repository.UpdateSensor(this);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every sensor can subscribe to the same tick event; the Target check makes only the
        /// addressed sensor react.
        /// </summary>
        public void Gather_Tick(object sender, TickEventArgs e)
        {
            if (e.Target == this)
            {
                // On a timeout the last address, time and concentration are kept, but the state
                // below is still taken from the message.
                if (!e.IsTimeout)
                {
                    SensorAddress = e.ProtocolMessage.SensorAddress;
                    MessageTime = e.ProtocolMessage.MessageTime;
                    Concentration = e.ProtocolMessage.Concentration;
                }

                SensorState = SensorLang.Instance.SensorStateNames.FirstOrDefault(v => v.Key == e.ProtocolMessage.StateId).Value;
                // The mediator lists are updated only when the state id changes, so repeated ticks
                // in the same state do not trigger them again; StateId is assigned first so the
                // mediator sees the new value.
                if (StateId != e.ProtocolMessage.StateId)
                {
                    StateId = e.ProtocolMessage.StateId;
                    //状态切换
                    SensorMediator.Instance.SensorStateShowingSensorsAddSwitch(this);
                    //状态切换是否报警
                    SensorMediator.Instance.AlarmShowingSensorsAddSwitch(this);
                }
                
                //状态颜色
                var item = SensorMediator.Instance.BasicSensorStates.FirstOrDefault(v => v.StateId == StateId);
                BackgroundColor = SensorHelper.GetSensorStateColor(item);
                // If no basic state matches StateId, the icon of the last basic state is used.
                IconUri = item != null ? item.IconUri : SensorMediator.Instance.BasicSensorStates.Last().IconUri;

                // A collection bound to WPF views must be changed on the UI thread, so the append
                // is marshalled through the dispatcher.
                DispatcherHelper.DispatcherInvoke(() => 
                {
                    //浓度随时间算法,如果超过150个，就会删掉第一个，保证始终只有150个点
                    if (SensorConcentrationAndTimes.Count >= 150)
                    {
                        // At 150 points the oldest is dropped before the add, so the count stays
                        // at 150; below that it grows by one per tick.
                        SensorConcentrationAndTimes.RemoveAt(0);
                    }
                    SensorConcentrationAndTimes.Add(new SensorConcentrationAndTime() 
                    { 
                        Concentration = Concentration,
                        OccurTime = DateTime.Now
                    });
                });
            }
        }
    }
}
