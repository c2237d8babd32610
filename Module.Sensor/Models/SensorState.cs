/*
 * Tracks one sensor state's current count, a bounded history of count snapshots, and a rate string
 * with its color and icon for binding. Each setter raises a change notification through the
 * inherited RaisePropertyChanged. Callers set Count and then call ReAnalyzeRate. That call records
 * a snapshot, compares Count with LastCount and scales the difference by the Count of the first
 * entry in SensorMediator.Instance.BasicSensorStates. The constructor creates both collections,
 * records a first snapshot and resets the rate display through InitRate.
 */
using Infrastructure.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
namespace Module.Sensor.Models
{
    public class SensorState : StateConfigMapper
    {
        /// <summary>
        /// 状态编号：正常、未定义、低报、高报、超时
        /// </summary>
        public const int Normal = 1, Abnormal = 5, Alarm1 = 2, Alarm2 = 3, Timeout = 4;

        string stateName;
        public string StateName 
        { 
            get
            {
                return stateName;
            }
            set
            {
                stateName = value;
                RaisePropertyChanged("StateName");
            }
        }

        /// <summary>
        /// Holds Count as it was at the end of the previous ReAnalyzeRate call; the next call
        /// measures the change from this value.
        /// </summary>
        public int LastCount { get; set; }

        int count;
        public int Count 
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                RaisePropertyChanged("Count");
            }
        }
        string rate;
        public string Rate 
        {
            get
            {
                return rate;
            }
            set
            {
                rate = value;
                RaisePropertyChanged("Rate");
            }
        }

        string rateImg;
        public string RateImg
        {
            get
            {
                return rateImg;
            }
            set
            {
                rateImg = value;
                RaisePropertyChanged("RateImg");
            }
        }
        string rateColor;
        public string RateColor
        {
            get
            {
                return rateColor;
            }
            set
            {
                rateColor = value;
                RaisePropertyChanged("RateColor");
            }
        }



        public ObservableCollection<Sensor> Sensors
        {
            get;
            set;
        }

        /// <summary>
        /// Snapshot history filled by AddSensorStateCountAndTime and capped at 100 entries.
        /// </summary>
        public ObservableCollection<SensorStateCountAndTime> SensorStateCountAndTimes
        {
            get;
            set;
        }

        public SensorState()
        {
            Sensors = new ObservableCollection<Sensor>();
            SensorStateCountAndTimes = new ObservableCollection<SensorStateCountAndTime>();
            IsSelected = true;
            // The first snapshot is taken before InitRate runs, while Count still has its default
            // value of 0.
            AddSensorStateCountAndTime();
            InitRate();
        }

        public void InitRate()
        {
            Count = 0;
            Rate = "0%";
            // These are the default color and icon; ReAnalyzeRate only switches between the up and
            // down pairs and never returns to them.
            RateColor = "#FF9B9B9B";
            RateImg = "pack://siteoforigin:,,,/Resources/Pic/RateIcon/default.png";
        }

        public void AddSensorStateCountAndTime()
        {
            // The collection change runs through the dispatcher helper, and Count and DateTime.Now
            // are read when the delegate runs.
            DispatcherHelper.DispatcherInvoke(() =>
            {
                // The oldest entry is removed before adding, so the list never exceeds 100: with
                // 100 present, one is dropped and the new one brings it back to 100.
                if (SensorStateCountAndTimes.Count >= 100)
                {
                    SensorStateCountAndTimes.RemoveAt(0);
                }
                SensorStateCountAndTimes.Add(new SensorStateCountAndTime
                {
                    Count = Count,
                    OccurTime = DateTime.Now
                });
            });
        }

        /// <summary>
        /// 次数放到Count里面
        /// 速率 (新的级别次数-旧的级别次数)/第一个基础级别的次数
        /// </summary>
        public void ReAnalyzeRate()
        {
            // The snapshot is recorded before the comparison, so the history holds every analysed
            // Count, even when it did not change.
            AddSensorStateCountAndTime();
            var price = Count - LastCount;
            // When Count equals LastCount, Rate, RateColor and RateImg keep their previous values.
            if (price != 0)
            {
                double rate = 0;
                if (price < 0)
                {
                    // Both branches divide the absolute change by the Count of the first basic
                    // state. For example, Count 15, LastCount 20 and base 200 give 0.025, shown as
                    // 2.5% with the down icon. The 0.0% format multiplies by 100 and keeps one
                    // decimal.
                    rate = Convert.ToDouble(-price) / Convert.ToDouble(SensorMediator.Instance.BasicSensorStates.First().Count);
                    Rate = string.Format("{0:0.0%}", rate);
                    RateColor = "#FF21BF75";
                    RateImg = "pack://siteoforigin:,,,/Resources/Pic/RateIcon/down.png";
                }
                else
                {
                    // Example: Count 30, LastCount 20 and base 200 give 0.05, shown as 5.0% with
                    // the up icon and a different color from the down case.
                    rate = Convert.ToDouble(price) / Convert.ToDouble(SensorMediator.Instance.BasicSensorStates.First().Count);
                    Rate = string.Format("{0:0.0%}", rate);
                    RateColor = "#FFEB4242";
                    RateImg = "pack://siteoforigin:,,,/Resources/Pic/RateIcon/up.png";
                }
            }
            // LastCount advances on every call, so each rate reflects only the change since the
            // previous call.
            LastCount = Count;
        }
    }
}
