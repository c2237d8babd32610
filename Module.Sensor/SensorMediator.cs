/*
 * Keeps the sensor module's shared in-memory model of links, sensors, areas, state filters and
 * report lists, reached through the static Instance built in the static constructor.
 * CreateInstances loads links, sensors and areas from the repository, starts one gather per link
 * and then calls InitTimer. InitTimer's timers trim old database rows, recompute area and state
 * statistics every half second to two seconds, and print sensor messages on a configured period.
 * AddLink, AddSensor and RemoveSensor keep the repository, the link and area sensor lists,
 * AllSensors and the display lists in step. AlarmShowingSensors and SensorStateShowingSensors are
 * filtered views set by CurrentAlarmAreaId, CurrentStateAreaId and CurrentSensorStateId, and the
 * Switch methods update them one sensor at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;
using DbAccess;
using Gather;
using Infrastructure;
using Infrastructure.Helpers;
using Infrastructure.Models;
using HappyPrint;
using Module.Sensor.Helpers;
using Module.Sensor.Models;
using Module.Sensor.Repository;
using Timer = System.Timers.Timer;
using Configuration = Module.Sensor.Models.Configuration;


namespace Module.Sensor
{
   public class SensorMediator
    {
        public bool IsTurnOnBell
        {
            get { return Configuration.Instance.IsTurnOnBell; }
            // Writes the configuration file only when the value actually changes, so setting the
            // same value again costs no disk write.
            set
            {
                if (value != Configuration.Instance.IsTurnOnBell)
                {
                    Configuration.Instance.IsTurnOnBell = value;
                    InfUtility.Serialize(Configuration.Instance, Configuration.Path);
                }
            }
        }


      
        public SensorAlarm YesterdaySensorStateCount { get; set; }
       
        public SensorAlarm TodaySensorStateCount { get; set; }

        /// <summary>
        /// Filter for SensorStateShowingSensors and the per-area selected counts: 0 shows every
        /// state, 1 to 4 match exactly, and in the list filter any other value stands for all
        /// states of 5 and above.
        /// </summary>
        public int CurrentSensorStateId { get; set; }
        /// <summary>
        /// Area filter for SensorStateShowingSensors, where 0 means every area.
        /// </summary>
        public int CurrentStateAreaId { get; set; }
        /// <summary>
        /// Area filter for AlarmShowingSensors, where 0 means every area.
        /// </summary>
        public int CurrentAlarmAreaId { get; set; }
        public double MapZoomLevel { get; set; }

        public double AreaMapZoomLevel { get; set; }

        private readonly Dictionary<int, string> latestStates;


        /// <summary>
        /// Set once by the static constructor, so it exists before any other static or instance
        /// member is used. The constructor is still public, and several methods reach into
        /// Instance's collections rather than this object's.
        /// </summary>
        public static SensorMediator Instance { get;private set; }

        static SensorMediator()
        {
            Instance = new SensorMediator();
        }

        public IRepository Repository { get; private set; }
        public Configuration Config { get; private set; }
        public List<GatherBase> Gathers { get; private set; }
        public ObservableCollection<Link> Links { get; private set; }
        public ObservableCollection<Area> Areas { get; set; }
        public ObservableCollection<Area> AreaManageAreas { get; set; }
        public ObservableCollection<Models.Sensor> AllSensors { get; set; }
        public ObservableCollection<Models.Sensor> AlarmSensors { get; set; }
        public ObservableCollection<Models.Sensor> AlarmShowingSensors { get; set; }
        public ObservableCollection<Models.Sensor> SensorStateShowingSensors { get; set; }

        public ObservableCollection<SensorState> BasicSensorStates { get; set; }
      
        public ObservableCollection<NetworkCard> NetworkCards { get; set; }

        public ObservableCollection<SerialServer> SerialServers { get; set; }

        public ObservableCollection<DiagnoseMessage> DiagnoseMessages { get; set; }

        public ObservableCollection<SensorAlarm> SensorLowAlarmCountWeekList { get; set; }
        public ObservableCollection<SensorAlarm> SensorHighAlarmCountWeekList { get; set; }
        public ObservableCollection<SensorAlarm> SensorLowAlarmCountMonthList { get; set; }
        public ObservableCollection<SensorAlarm> SensorHighAlarmCountMonthList { get; set; }

        public ObservableCollection<SensorAlarm> SensorLowAlarmTimesWeekList { get; set; }
        public ObservableCollection<SensorAlarm> SensorHighAlarmTimesWeekList { get; set; }
        public ObservableCollection<SensorAlarm> SensorLowAlarmTimesMonthList { get; set; }
        public ObservableCollection<SensorAlarm> SensorHighAlarmTimesMonthList { get; set; }


        public ObservableCollection<SensorAlarm> SensorLowAlarmAreaWeekList { get; set; }
        public ObservableCollection<SensorAlarm> SensorHighAlarmAreaWeekList { get; set; }
        public ObservableCollection<SensorAlarm> SensorLowAlarmAreaMonthList { get; set; }
        public ObservableCollection<SensorAlarm> SensorHighAlarmAreaMonthList { get; set; }
        public ObservableCollection<SensorAlarm> SensorAlarmByAreaList { get; set; }

        public Link SelectedLink { get; set; }
        public static event EventHandler TileViewHeightChanged;
        /// <summary>
        /// Quoted, comma-separated ids of the states marked IsSelected, built in the constructor
        /// and passed to the repository's print queries. Printing is skipped while it is null or
        /// empty.
        /// </summary>
        public string PrintStates { get; set; }

        /// <summary>
        /// Every collection is created here before any handler is attached, so bindings and
        /// CreateInstances never see null lists. The order of BasicSensorStates follows
        /// Config.StateConfigs.
        /// </summary>
        public SensorMediator()
        {
            Repository = new DbRepository();
            Config = Configuration.Instance;
            Gathers = new List<GatherBase>();
            MapZoomLevel = 1;
            AreaMapZoomLevel = 1;

            Links = new ObservableCollection<Link>();
            Areas = new ObservableCollection<Area>();
            AreaManageAreas = new ObservableCollection<Area>();
            AllSensors = new ObservableCollection<Models.Sensor>();
            AlarmSensors = new ObservableCollection<Models.Sensor>();
            AlarmShowingSensors = new ObservableCollection<Models.Sensor>();
            SensorStateShowingSensors = new ObservableCollection<Models.Sensor>();
            BasicSensorStates = new ObservableCollection<SensorState>();

            NetworkCards = new ObservableCollection<NetworkCard>();
            SerialServers = new ObservableCollection<SerialServer>();
            DiagnoseMessages = new ObservableCollection<DiagnoseMessage>();

            SensorLowAlarmCountWeekList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmCountWeekList = new ObservableCollection<SensorAlarm>();
            SensorLowAlarmCountMonthList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmCountMonthList = new ObservableCollection<SensorAlarm>();

            SensorLowAlarmTimesWeekList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmTimesWeekList = new ObservableCollection<SensorAlarm>();
            SensorLowAlarmTimesMonthList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmTimesMonthList = new ObservableCollection<SensorAlarm>();

            SensorLowAlarmAreaWeekList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmAreaWeekList = new ObservableCollection<SensorAlarm>();
            SensorLowAlarmAreaMonthList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmAreaMonthList = new ObservableCollection<SensorAlarm>();
            SensorAlarmByAreaList = new ObservableCollection<SensorAlarm>();

            latestStates = new Dictionary<int, string>();

            // Every add, remove or clear on AlarmSensors reports the new count to InfMediator.
            AlarmSensors.CollectionChanged += (sender, args) => InfMediator.Instance.AlarmCountChange(AlarmSensors.Count);

            // After any change, every link shows its vertical border except the last one. With
            // three links, the first two become Visible and the third Collapsed.
            Links.CollectionChanged += (sender, args) =>
            {
                int i = 0;
                foreach (var item in Links)
                {
                    i++;
                    item.VerBorderVisibility = Visibility.Visible;
                    if (i == Links.Count)
                    {
                        item.VerBorderVisibility = Visibility.Collapsed;
                    }
                }
            };

            // Each configured state becomes a SensorState with a localized name. Selected states
            // are appended as 'id', so ids 2 and 5 give '2','5', after the trailing comma is
            // removed below.
            foreach (var model in Config.StateConfigs)
            {
                SensorState sensorState = new SensorState();
                InfUtility.SetProperties(model, sensorState);
                sensorState.StateName = SensorLang.Instance.SensorStateNames.FirstOrDefault(v => v.Key == model.StateId).Value;
                BasicSensorStates.Add(sensorState);
                if (sensorState.IsSelected)
                {
                    PrintStates += "'" + sensorState.StateId + "',";
                }
            }
            if (!string.IsNullOrEmpty(PrintStates))
            {
                // Drops only the final comma left by the loop above.
                PrintStates = PrintStates.Remove(PrintStates.LastIndexOf(','), 1);
            }

            // Names are copied by index, so this relies on SensorStateNames holding the same
            // number of entries in the same order as BasicSensorStates.
            SensorLang.LanguageChanged += (sender, args) =>
            {
                for (int i = 0; i < BasicSensorStates.Count; i++)
                {
                    BasicSensorStates[i].StateName = SensorLang.Instance.SensorStateNames[i].Value;
                }
            };
        }

       

        /// <summary>
        /// Raises the static event with a null sender. Listeners are static subscribers and get no
        /// reference to this object.
        /// </summary>
        public void TileViewHeightChange()
        {
            if (TileViewHeightChanged != null)
            {
                TileViewHeightChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Link和Sensor是SensorMediator的炸弹级对象，AddLink,AddSensor,RemoveSensor才有资格让其改变
        /// </summary>
        public int AddLink(Link Link)
        {
            // A LinkId of 0 marks a new link. Only then is it inserted, given the repository's id
            // and added to Links. An existing link just gets its TransMode refreshed, and its own
            // id is returned.
            int i = Link.LinkId;
            Link.TransMode = Link.GetTransmissionMode();
            if (Link.LinkId == 0)
            {
                i = Repository.InsertLink(Link);
                Link.LinkId = i;
                Link.RefreshName();
                Links.Add(Link);
            }
            return i;
        }

        public void AddSensor(Link Link, Models.Sensor sensor)
        {
            // A null link makes the call do nothing, so the sensor is neither stored nor shown.
            if (Link == null)
            {
                return;
            }

            // The sensor enters the link, its area, AllSensors and the state display list first.
            // Only afterwards does InsertSensor return the id that is written into SensorId.
            Link.Sensors.Add(sensor);
            Link.RefreshName();
            
            if (sensor.Area != null)
            {
                sensor.Area.Sensors.Add(sensor);
            }
            AllSensors.Add(sensor);
            SensorStateShowingSensorsAddSwitch(sensor);
            // A sensor with no area is stored with area id 0.
            int areaId = 0;
            if (sensor.Area != null)
            {
                areaId = sensor.Area.AreaId;
            }
            int i = Repository.InsertSensor(Link.LinkId,areaId, sensor);
            sensor.SensorId = i;
        }
        
        /// <summary>
        /// Detaches the sensor from its area, both display paths, AlarmSensors, AllSensors and its
        /// link before deleting the database row.
        /// </summary>
        public void RemoveSensor(Models.Sensor sensor)
        {
            if (sensor.Area!= null)
            {
                sensor.Area.Sensors.Remove(sensor);
            }
            SensorStateShowingSensorsRemove(sensor);  
            AlarmSensors.Remove(sensor);
            AllSensors.Remove(sensor);
            if (sensor.Link != null)
            {
                sensor.Link.Sensors.Remove(sensor);
               
                sensor.Link.RefreshName();
                // Once the link's gather has no targets left it is stopped, so a link with no
                // sensors stops polling.
                sensor.Link.GatherBase.Targets.Remove(sensor);
                if (sensor.Link.GatherBase.Targets.Count == 0)
                {
                    sensor.Link.GatherBase.Stop();
                }
            }

            Repository.DeleteSensor(sensor.SensorId);
        }

        /// <summary>
        /// Adds only when no shown sensor has the same SensorId, so repeated alarms for one sensor
        /// show one entry. Any exception is swallowed and the list stays as it was.
        /// </summary>
        public void AlarmShowingSensorsAdd(Models.Sensor sensor)
        {
            try
            {
                if (AlarmShowingSensors.Where(v => v.SensorId == sensor.SensorId).Count() == 0)
                {
                    AlarmShowingSensors.BeginInvokeAdd(sensor);
                }
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// Removes only when a sensor with the same SensorId is shown. Any exception is swallowed.
        /// </summary>
        public void AlarmShowingSensorsRemove(Models.Sensor sensor)
        {
            try
            {
                if (AlarmShowingSensors.Where(v => v.SensorId == sensor.SensorId).Count() != 0)
                {
                    AlarmShowingSensors.BeginInvokeRemove(sensor);
                }
            }
            catch
            {
              
            }
        }

        /// <summary>
        /// Decides whether one sensor belongs in AlarmShowingSensors. Stopped sensors and sensors
        /// not in Instance.AllSensors are left untouched. If the lookup itself throws, the method
        /// goes on as if the sensor were present.
        /// </summary>
        public void AlarmShowingSensorsAddSwitch(Models.Sensor sensor)
        {
            if (sensor.IsStop)
            {
                return;
            }
            try
            {
                if (Instance.AllSensors.Where(v => v.SensorId == sensor.SensorId).Count() == 0)
                {
                    return;
                }
            }
            catch
            {
              
            }

            // A sensor counts as notifying when its current StateId has an entry in
            // BasicSensorStates with Notify set. A state with no entry never notifies.
            bool notify = Instance.BasicSensorStates.FirstOrDefault(v => v.StateId == sensor.StateId && v.Notify) != null;
         
            // The lock is taken on Instance's list while the area filter read is this object's
            // CurrentAlarmAreaId. Callers that lock the same list do not interleave with this
            // check-and-add.
            lock (Instance.AlarmShowingSensors)
            {
                // CurrentAlarmAreaId 0 means all areas. Otherwise sensors from other areas, or
                // with no area, are removed.
                if (CurrentAlarmAreaId == 0)
                {
                    if (notify)
                    {
                        AlarmShowingSensorsAdd(sensor);
                    }
                    else
                    {
                        AlarmShowingSensorsRemove(sensor);
                    }
                }
                else
                {
                    if (sensor.Area != null && sensor.Area.AreaId == CurrentAlarmAreaId)
                    {
                        if (notify)
                        {
                            AlarmShowingSensorsAdd(sensor);
                        }
                        else
                        {
                            AlarmShowingSensorsRemove(sensor);
                        }
                    }
                    else
                    {
                        AlarmShowingSensorsRemove(sensor);
                    }
                }
            }
        }

        /// <summary>
        /// Adds only when no sensor with the same SensorId is already shown. Exceptions are
        /// swallowed.
        /// </summary>
        private void SensorStateShowingSensorsAdd(Models.Sensor sensor)
        {
            try
            {
                if (SensorStateShowingSensors.Where(v => v.SensorId == sensor.SensorId).Count() == 0)
                {
                    SensorStateShowingSensors.InvokeAdd(sensor);
                }
            }
            catch
            {
             
            }
        }

        /// <summary>
        /// Removes only when a sensor with the same SensorId is shown. Exceptions are swallowed.
        /// </summary>
        public void SensorStateShowingSensorsRemove(Models.Sensor sensor)
        {
            try
            {
                if (SensorStateShowingSensors.Where(v => v.SensorId == sensor.SensorId).Count() != 0)
                {
                    SensorStateShowingSensors.InvokeRemove(sensor);
                }
            }
            catch
            {
          
            }
        }

        /// <summary>
        /// Applies the area filter and then the state filter to one sensor. Stopped sensors and
        /// sensors missing from Instance.AllSensors return early, so they are neither added nor
        /// removed.
        /// </summary>
        public void SensorStateShowingSensorsAddSwitch(Models.Sensor sensor)
        {
            if (sensor.IsStop)
            {
                return;
            }
            try
            {
                if (Instance.AllSensors.Where(v => v.SensorId == sensor.SensorId).Count() == 0)
                {
                    return;
                }
            }
            catch
            {
              
            }
            // An area filter of 0 passes every sensor on to the state filter.
            if (CurrentStateAreaId == 0)
            {
                SensorStateShowingSensorsAddByStateId(sensor);
            }
            else
            {
                // A sensor with no area is in no filtered area.
                if (sensor.Area != null && sensor.Area.AreaId == CurrentStateAreaId)
                {
                    SensorStateShowingSensorsAddByStateId(sensor);
                }
                else
                {
                    SensorStateShowingSensorsRemove(sensor);
                }
            }
        }

        /// <summary>
        /// Example: with CurrentSensorStateId 3, a sensor in state 3 is shown and one in state 4 is
        /// removed. With CurrentSensorStateId 7, sensors in states 5, 6 and 7 are all shown and
        /// those below 5 are removed.
        /// </summary>
        private void SensorStateShowingSensorsAddByStateId(Models.Sensor sensor)
        {
            switch (CurrentSensorStateId)
            {
                case 0:
                    SensorStateShowingSensorsAdd(sensor);
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                    if (sensor.StateId == CurrentSensorStateId)
                    {
                        SensorStateShowingSensorsAdd(sensor);
                    }
                    else
                    {
                        SensorStateShowingSensorsRemove(sensor);
                    }
                    break;
                default:
                    if (sensor.StateId < 5)
                    {
                        SensorStateShowingSensorsRemove(sensor);
                    }
                    else
                    {
                        SensorStateShowingSensorsAdd(sensor);    
                    }
                    break;
            }
        }

        /// <summary>
        /// Stamps the current time as the last print time, saves the infrastructure configuration
        /// and raises its change notice. The print timer later reads this string back with
        /// DateTime.Parse, so the format must parse.
        /// </summary>
        private void WriteLastTime()
        {
            Infrastructure.Models.Configuration.Instance.LastPrintTime = DateTime.Now.ToString(InfMediator.Instance.Config.DateTimeFormat);
            InfUtility.Serialize(Infrastructure.Models.Configuration.Instance, Infrastructure.Models.Configuration.Path);
            Infrastructure.Models.Configuration.Instance.ConfigChange();
        }

        /// <summary>
        /// 将设置时间转化为分钟
        /// </summary>
        private int GetIntervalMinutes()
        {
            // Index 1 is minutes, 2 is hours and 3 is days, and any other index falls back to
            // minutes. For example, PrintInterval 2 with index 3 gives 2 * 60 * 24 = 2880 minutes.
            switch (Infrastructure.Models.Configuration.Instance.PrintPeriodIndex)
            {
                case 1:
                    return Infrastructure.Models.Configuration.Instance.PrintInterval;
                case 2:
                    return Infrastructure.Models.Configuration.Instance.PrintInterval*60;
                case 3:
                    return Infrastructure.Models.Configuration.Instance.PrintInterval * 60*24;
                default:
                    return Infrastructure.Models.Configuration.Instance.PrintInterval;
            }
        }

        private void InitTimer()
        {
            // Runs every six hours (21,600,000 ms). It deletes messages, alarms and logs dated
            // before midnight MaxValidSensorMessageDays ago, then vacuums the database. With 30
            // days, everything before midnight 30 days back goes.
            Timer timer = new Timer() { Interval = 1000 * 3600 * 6 };
            timer.Elapsed += (sender, args) =>
            {
                Repository.DeleteUnSensorMessage();
                Repository.DeleteSensorMessage(DateTime.Now.Date.AddDays(-Config.MaxValidSensorMessageDays));
                Repository.DeleteSensorAlarm(DateTime.Now.Date.AddDays(-Config.MaxValidSensorMessageDays));
                Repository.DeleteLog(DateTime.Now.Date.AddDays(-Config.MaxValidSensorMessageDays));
                Repository.VacuumDb();
            };
            timer.Start();

            // System.Timers raises Elapsed on thread-pool threads, so these statistic passes run
            // off the UI thread and can overlap a slow earlier tick.
            Timer sensorStateByCountTimer = new Timer() { Interval = 2000 };
            sensorStateByCountTimer.Elapsed += (sender, args) => ReSensorStateStatistics();
            sensorStateByCountTimer.Start();


            //厂区
            Timer areaStateCountTimer = new Timer() { Interval = 2000 };
            areaStateCountTimer.Elapsed += (sender, args) => ReAreaStateStatistics();
            areaStateCountTimer.Start();


            Timer selectedStateCountTimer = new Timer() { Interval = 2000 };
            selectedStateCountTimer.Elapsed += (sender, args) => ReSelectedAreaStateStatistics();
            selectedStateCountTimer.Start();

            //统计界面
            Timer alarmCountTimer = new Timer() { Interval = 500 };
            alarmCountTimer.Elapsed += (sender, args) => ReAlarmCountStatistics();
            alarmCountTimer.Start();

           
            // Checked every 5 seconds, so one whole minute of elapsed time is seen by about twelve
            // ticks. isPrinted keeps that minute from printing more than once.
            Timer printTimer = new Timer() { Interval = 5000 };
            //标记是否启动了定

            var isPrinting = false;
            // Both flags live in this closure and are shared by every tick of printTimer.
            // isPrinting guards against an overlapping tick, and isPrinted marks the current due
            // minute as already handled.
            var isPrinted = false;
            printTimer.Elapsed += (sender, args) =>
            {
                if (!Infrastructure.Models.Configuration.Instance.IsRunPrint)
                {
                    return;
                }
                if (string.IsNullOrEmpty(PrintStates))
                {
                    return;
                }
                DateTime lastMoment = DateTime.Parse(Infrastructure.Models.Configuration.Instance.LastPrintTime);

                // Truncated to whole minutes. A last print time in the future gives a negative
                // value.
                int elapsedMinutes = (int) (DateTime.Now.Subtract(lastMoment).TotalMinutes);
                // If the due minute has passed or the clock went backwards, the last time is
                // simply reset to now, so missed prints are skipped, not caught up. For example,
                // with a 180-minute interval and 200 minutes elapsed, the next print comes 180
                // minutes from now.
                if (elapsedMinutes > GetIntervalMinutes() || elapsedMinutes < 0)
                {
                    WriteLastTime();
                }

                // Prints only on a tick whose elapsed minutes equal the interval exactly.
                if (elapsedMinutes == GetIntervalMinutes() && !isPrinting &&!isPrinted)
                {
                    // If the body throws before isPrinted is set, LastPrintTime stays unchanged,
                    // so later ticks within the same minute try again.
                    isPrinting = true;
                    // A failed query or table build still clears isPrinting, so a later tick can print.
                    try
                    {
                        // The query window runs from the last print time to now, both formatted
                        // with the infrastructure DateTimeFormat.
                        string from = lastMoment.ToString(Infrastructure.Models.Configuration.Instance.DateTimeFormat);
                        string to = DateTime.Now.ToString(Infrastructure.Models.Configuration.Instance.DateTimeFormat);

                        int count = Repository.GetPrintSensorMessagesCount(PrintStates, from, to);

                        // Reads the count first and passes 1 and that count, so the whole window
                        // is fetched in one call.
                        var sensorMessages = Repository.GetPrintSensorMessages(PrintStates, from, to, 1, count);

                        DataTable dt = new DataTable("");
                        // Column headers come from the map descriptions in map order. ps joins the
                        // maps to SensorMessage properties by name and keeps the map order.
                        var maps =
                            Configuration.Instance.PrintSensorMessageMaps.Select(
                                m => new Mapper<string, string>() {Key = m.Property, Value = m.Description});

                        var ps = maps.Join(typeof (SensorMessage).GetProperties(), m => m.Key, p => p.Name, (m, p) => p);

                        foreach (var map in maps)
                        {
                            dt.Columns.Add(new DataColumn(map.Value));
                        }

                        foreach (var item in sensorMessages)
                        {
                            item.RefreshSensorName();
                            item.SensorState =
                                SensorLang.Instance.SensorStateNames.FirstOrDefault(v => v.Key == item.StateId).Value;
                            DataRow r = dt.NewRow();
                            int i = 0;
                            // Values are placed by position, so columns line up only when every
                            // map key names a SensorMessage property. A key with no property gets
                            // a column, but the values after it shift left.
                            foreach (var value in ps.Select(p => p.GetValue(item, null)))
                            {
                                r[i] = value;
                                i++;
                            }
                            dt.Rows.Add(r);
                        }

                        // An empty window prints nothing. Printing is queued to the dispatcher,
                        // and its errors are logged instead of raised.
                        if (dt.Rows.Count > 0)
                        {
                            DispatcherHelper.DispatcherBeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    PrintHelper.PrintDataTable(dt);
                                }
                                catch (Exception e)
                                {
                                    InfUtility.WriteExpLog(e);
                                }
                            }));
                        }
                    }
                    finally
                    {
                        isPrinting = false;
                    }
                    // Setting LastPrintTime to now makes the next tick see 0 elapsed minutes,
                    // which clears isPrinted below and starts the next period.
                    isPrinted = true;
                    WriteLastTime();
                }
                // Leaving the due minute re-arms printing for the next time elapsed minutes equal
                // the interval.
                if (elapsedMinutes != GetIntervalMinutes())
                {
                    isPrinted = false;
                }
            };
            printTimer.Start();
        }

        /// <summary>
        /// Clears all twelve report lists and refills them from the repository for the current week
        /// and month. Area lists get their names from Areas, and ids with no matching area keep
        /// whatever AreaName the repository set.
        /// </summary>
        public void ReStatisticsReport()
        {
            SensorLowAlarmCountWeekList.Clear();
            SensorHighAlarmCountWeekList.Clear();
            SensorLowAlarmCountMonthList.Clear();
            SensorHighAlarmCountMonthList.Clear();

            SensorLowAlarmTimesWeekList.Clear();
            SensorHighAlarmTimesWeekList.Clear();
            SensorLowAlarmTimesMonthList.Clear();
            SensorHighAlarmTimesMonthList.Clear();

            SensorLowAlarmAreaWeekList.Clear();
            SensorHighAlarmAreaWeekList.Clear();
            SensorLowAlarmAreaMonthList.Clear();
            SensorHighAlarmAreaMonthList.Clear();

            //本周起始日期
            DateTime now = DateTime.Now;
            // The week starts on Monday; Sunday (DayOfWeek 0) is its last day.
            var startWeek = now.AddDays(-((Convert.ToInt32(now.DayOfWeek.ToString("d")) + 6) % 7)).Date;
            var endWeek = startWeek.AddDays(6).Date;
            //本月起始日期
            var startMonth = now.AddDays(1 - now.Day).Date;
            var endMonth = startMonth.AddMonths(1).AddDays(-1).Date;

            #region 绑定视图数据

            foreach (var item in Instance.Repository.GetSensorAlarmCountList(State.Low, startWeek, endWeek))
            {
                SensorLowAlarmCountWeekList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmCountList(State.High, startWeek, endWeek))
            {
                SensorHighAlarmCountWeekList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmCountList(State.Low, startMonth, endMonth))
            {
                SensorLowAlarmCountMonthList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmCountList(State.High, startMonth, endMonth))
            {
                SensorHighAlarmCountMonthList.Add(item);
            }

            foreach (var item in Instance.Repository.GetSensorAlarmTimesList(State.Low, startWeek, endWeek))
            {
                SensorLowAlarmTimesWeekList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmTimesList(State.High, startWeek, endWeek))
            {
                SensorHighAlarmTimesWeekList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmTimesList(State.Low, startMonth, endMonth))
            {
                SensorLowAlarmTimesMonthList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmTimesList(State.High, startMonth, endMonth))
            {
                SensorHighAlarmTimesMonthList.Add(item);
            }

            foreach (var item in Instance.Repository.GetSensorAlarmAreaList(State.Low, startWeek, endWeek))
            {
                Area area = Instance.Areas.FirstOrDefault(v => item.AreaId == v.AreaId);
                if (area != null)
                {
                    item.AreaName = area.AreaName;
                }
                SensorLowAlarmAreaWeekList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmAreaList(State.High, startWeek, endWeek))
            {
                Area area = Instance.Areas.FirstOrDefault(v => item.AreaId == v.AreaId);
                if (area != null)
                {
                    item.AreaName = area.AreaName;
                }
                SensorHighAlarmAreaWeekList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmAreaList(State.Low, startMonth, endMonth))
            {
                Area area = Instance.Areas.FirstOrDefault(v => item.AreaId == v.AreaId);
                if (area != null)
                {
                    item.AreaName = area.AreaName;
                }
                SensorLowAlarmAreaMonthList.Add(item);
            }
            foreach (var item in Instance.Repository.GetSensorAlarmAreaList(State.High, startMonth, endMonth))
            {
                Area area = Instance.Areas.FirstOrDefault(v => item.AreaId == v.AreaId);
                if (area != null)
                {
                    item.AreaName = area.AreaName;
                }
                SensorHighAlarmAreaMonthList.Add(item);
            }

            #endregion
        }

        private void InitSensorStateCount()
        {
        }

       

        /// <summary>
        /// 创建仅在程序运行期间的实例
        /// </summary>
        public void CreateInstances()
        {
            // Seeds LastPrintTime on first use so the print timer's DateTime.Parse has a value to
            // read.
            if (Infrastructure.Models.Configuration.Instance.LastPrintTime.Equals(""))
            {
                WriteLastTime();
            }

            // Sensors are attached to their link before the gather is created, so the gather is
            // built for a link that already holds its sensors, and Run starts right after.
            foreach (Link link in Repository.GetLinks())
            {
                link.TransMode  = link.GetTransmissionMode();
                link.RefreshName();
                Links.Add(link);

                foreach (Models.Sensor sensorByVo in Repository.GetSensorsByLinkId(link.LinkId))
                {
                    sensorByVo.RefreshSensorName();
                    sensorByVo.RefreshStopColor();

                    sensorByVo.Link = link;
                    link.Sensors.Add(sensorByVo);

                    // Sensors go into Instance's lists even when this method runs on another
                    // object, while the link itself goes into this object's Links.
                    Instance.AllSensors.Add(sensorByVo);
                    Instance.SensorStateShowingSensorsAddSwitch(sensorByVo);
                }
                link.GatherBase = GatherHelper.CreateGather(link);
                link.GatherBase.Run();
            }
           
            // Area 0 is a pseudo-area, added only to AreaManageAreas ahead of the real areas. It
            // shares the AllSensors collection itself as its Sensors, so it always reflects every
            // loaded sensor.
            Instance.AreaManageAreas.Add(new Area() { AreaId = 0, AreaName = "整体厂区图", ImgUrl = Configuration.Instance.MapUri, Sensors = AllSensors });
            foreach (Area area in Repository.GetAreas())
            {
                area.ViewLatitude = area.Latitude;
                area.ViewLongitude = area.Longitude;
                Instance.Areas.Add(area);
                Instance.AreaManageAreas.Add(area);
                // Area membership comes from a second query matched against AllSensors by id, so
                // sensors not loaded through a link are ignored. Stopped sensors get their Area
                // set but are kept out of the area's Sensors list.
                foreach (Models.Sensor sensorByVo1 in Repository.GetSensorsByOrgId(area.AreaId))
                {
                    Models.Sensor sensor = Instance.AllSensors.FirstOrDefault(v => v.SensorId == sensorByVo1.SensorId);
                    if (sensor != null)
                    {
                        sensor.Area = area;
                        if (!sensor.IsStop)
                        {
                            sensor.Area.Sensors.Add(sensor);
                        }
                    }
                }
            }
            // Timers start only after links, sensors and areas are loaded, so their first ticks
            // see the full model.
            InitTimer();
        }

        /// <summary>
        /// Counts, for each area in Areas, the alarming sensors whose Area has the same id. If the
        /// count throws, the area keeps its previous AlarmCount, and visibility still follows that
        /// value. Areas with no alarms are collapsed.
        /// </summary>
        public void ReAlarmCountStatistics()
        {
            for (int i = 0; i < Areas.Count; i++)
            {
                //alarm
                try
                {
                    Area area = Areas[i];
                    // A sensor in alarm with no Area counts in no area.
                    area.AlarmCount = AlarmSensors.Where(v => v.Area != null && v.Area.AreaId == Areas[i].AreaId).Count();
                }
                catch
                {
                    
                  
                }
                Areas[i].AlarmAreaVisibility = (Areas[i].AlarmCount == 0) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        //用于厂区icon显示
        public void ReAreaStateStatistics()
        {
            // Picks one display state per area, checking from least to most severe and falling
            // through. The first match with nothing more severe ends that area's pass. An area
            // with one Alarm1 and two Alarm2 sensors ends as High with AreaStateCount 2.
            for (int i = 0; i < Areas.Count; i++)
            {
                //当前厂区没有传感器
                if (Areas[i].Count == 0)
                {
                    Areas[i].StateColor = "#FF21BF75";
                    Areas[i].RefreshBreatheStyle(AreaState.Normal);
                    Areas[i].AreaStateCount = 0;
                    continue;
                }
                
                // Sensors whose StateId is above 1 are the only ones treated as off the normal
                // state here. If none exist, the count shown is the area's whole Count.
                var map0 = Areas[i].Sensors.Where(v => v.StateId > 1);
                //当前厂区绿色
                if (map0.Count() == 0)
                {
                    Areas[i].StateColor = "#FF21BF75";
                    Areas[i].RefreshBreatheStyle(AreaState.Normal);
                    Areas[i].AreaStateCount = Areas[i].Count;
                    continue;
                }

                // If no sensor is in Alarm1 or Alarm2, the area is shown as disconnected, and only
                // sensors with StateId above 3 are counted.
                var map1 = map0.Where(v => v.StateId == SensorState.Alarm1 || v.StateId == SensorState.Alarm2);
                //当前厂区不是绿色且没有高报或者下降
                if (map1.Count() == 0)
                {
                    Areas[i].StateColor = "#FF4A90E2";
                    Areas[i].RefreshBreatheStyle(AreaState.Disconnect);
                    Areas[i].AreaStateCount = map0.Where(v => v.StateId > 3).Count();
                    continue;
                }

                // With Alarm1 sensors but no Alarm2, the area is shown as Lower and counts its
                // Alarm1 sensors.
                var map2 = map1.Where(v => v.StateId == SensorState.Alarm2);
                if (map2.Count() == 0)
                {
                
                    Areas[i].StateColor = "#FFF5A623";
                    Areas[i].RefreshBreatheStyle(AreaState.Lower);
                    Areas[i].AreaStateCount = map1.Where(v => v.StateId == SensorState.Alarm1).Count();
                    continue;
                }
                //高报
                Areas[i].StateColor = "#FFEB4242";
                Areas[i].RefreshBreatheStyle(AreaState.High);
                Areas[i].AreaStateCount = map2.Count();


            }

        }

        /// <summary>
        /// Sets each area's count and visibility for the selected state. Unlike the list filter,
        /// any non-zero CurrentSensorStateId, including 5 and above, matches only that exact
        /// StateId. An area with no matching sensors is collapsed.
        /// </summary>
        public void ReSelectedAreaStateStatistics()
        {
            for (int i = 0; i < Areas.Count; i++)
            {
                if (CurrentSensorStateId == 0)
                {
                    Areas[i].SelectedSensorStateCount = Areas[i].Sensors.Count();
                    Areas[i].StateAreaVisibility = (Areas[i].Sensors.Count() == 0) ? Visibility.Collapsed : Visibility.Visible;
                }
                else
                {
                    Areas[i].SelectedSensorStateCount = Areas[i].Sensors.Where(v => v.StateId == CurrentSensorStateId).Count();
                    Areas[i].StateAreaVisibility = (Areas[i].SelectedSensorStateCount == 0) ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }
        
        //用于统计界面统计图显示
        public void ReSensorStateStatistics()
        {
            // Snapshots AllSensors with ToList before filtering, then groups the sensors that are
            // not stopped by StateId.
            var map0 = AllSensors.ToList().Where(s => !s.IsStop).Select(s => new { s, state = s.StateId }).GroupBy(b => b.state, b => b.s);

            // The lock is held on BasicSensorStates for the whole update, so other code that locks
            // it never sees a half-updated set of counts. Exceptions are logged rather than
            // raised.
            lock (BasicSensorStates)
            {
                try
                {
                    //非result对象
                    for (int i = 1; i < BasicSensorStates.Count; i++)
                    {
                        BasicSensorStates[i].InitRate();
                    }
                    //result对象
                    SensorState sensorState = BasicSensorStates.First();
                    // The first entry's Count is the number of sensors that are not stopped,
                    // whatever its own StateId.
                    sensorState.Count = AllSensors.Where(v => !v.IsStop).Count();
                    //result的最后一个一定是<5的
                    SensorState sensorStateLast = BasicSensorStates.Last();
                    // Each group's size goes to the entry with the same StateId. Groups whose
                    // state has no entry are added onto the last entry's Count after its InitRate,
                    // so two unlisted states with 2 and 3 sensors add 5 there.
                    foreach (var sensors in map0)
                    {
                        SensorState s = BasicSensorStates.FirstOrDefault(v => v.StateId == sensors.Key);
                        if (s == null)
                        {
                            sensorStateLast.Count += sensors.Count();
                            sensorStateLast.ReAnalyzeRate();
                        }
                        else
                        {
                            s.Count = sensors.Count();
                            s.ReAnalyzeRate();
                        }
                    }
                }
                catch (Exception e)
                {
                    InfUtility.WriteExpLog(e);
                }
            }
        }
    }
}
