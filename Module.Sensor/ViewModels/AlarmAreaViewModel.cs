/*
 * Builds per-area low and high alarm counts, choosing monthly figures when AlarmAreaChecked is set
 * and weekly ones otherwise. ChangeAlarmArea clears both lists and refills them with one entry per
 * area known to the mediator. Counts come from the mediator's precomputed lists, with zero where
 * an area has no record. Setting AlarmAreaChecked alone does not refresh the lists;
 * ChangeAlarmArea must be called afterwards.
 */
using System;
using System.Linq;
using Module.Sensor.Models;
using System.Collections.ObjectModel;

namespace Module.Sensor.ViewModels
{
    public class AlarmAreaViewModel : SensorViewModelBase
    {
        /// <summary>
        /// True selects monthly counts and false selects weekly ones; the value is read only when
        /// ChangeAlarmArea runs.
        /// </summary>
        private bool alarmAreaChecked;

        public bool AlarmAreaChecked
        {
            get
            {
                return alarmAreaChecked;
            }
            set
            {
                alarmAreaChecked = value;
                RaisePropertyChanged("AlarmAreaChecked");
            }
        }

        /// <summary>
        /// Same collection instance as the mediator's basic states, so changes made there show
        /// here.
        /// </summary>
        public ObservableCollection<SensorState> SensorStates { get; set; }

        public ObservableCollection<SensorAlarm> SensorLowAlarmAreaList { get; set; }

        public ObservableCollection<SensorAlarm> SensorHighAlarmAreaList { get; set; }

        public AlarmAreaViewModel()
        {
            WindowTitle = LangConfig.AlarmAreaLabel;

            SensorStates = SensorMediator.Instance.BasicSensorStates;
            SensorLowAlarmAreaList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmAreaList = new ObservableCollection<SensorAlarm>();
        }

        /// <summary>
        /// Each list ends with one entry per area, in the order of Areas, so the low and high lists
        /// line up by index. Example: with areas A and B and a monthly low list holding only A with
        /// 3, the low list becomes A:3, B:0. Names are matched with string Equals, which is
        /// case-sensitive, and if a source list holds an area twice only the first entry is used.
        /// </summary>
        public void ChangeAlarmArea()
        {
            // Both lists are cleared first so repeated calls rebuild them rather than append to
            // them.
            SensorLowAlarmAreaList.Clear();
            SensorHighAlarmAreaList.Clear();

            if (AlarmAreaChecked)
            {
                foreach (var area in SensorMediator.Instance.Areas)
                {
                    var sensorLowAlarmArea = SensorMediator.Instance.SensorLowAlarmAreaMonthList.FirstOrDefault(v => v.AreaName.Equals(area.AreaName));
                    if (sensorLowAlarmArea != null)
                    {
                        SensorLowAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = sensorLowAlarmArea.AlarmCount,
                        });
                    }
                    else
                    {
                        // An area with no alarm record still gets a zero entry, so every area
                        // appears in the output.
                        SensorLowAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = 0,
                        });
                    }

                    var sensorHighAlarmArea = SensorMediator.Instance.SensorHighAlarmAreaMonthList.FirstOrDefault(v => v.AreaName.Equals(area.AreaName));
                    if (sensorHighAlarmArea != null)
                    {
                        SensorHighAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = sensorHighAlarmArea.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorHighAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = 0,
                        });
                    }
                }
            }
            else
            {
                // Same logic as the monthly branch, but over the weekly source lists.
                foreach (var area in SensorMediator.Instance.Areas)
                {
                    var sensorLowAlarmArea = SensorMediator.Instance.SensorLowAlarmAreaWeekList.FirstOrDefault(v => v.AreaName.Equals(area.AreaName));
                    if (sensorLowAlarmArea != null)
                    {
                        SensorLowAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = sensorLowAlarmArea.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorLowAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = 0,
                        });
                    }

                    var sensorHighAlarmArea = SensorMediator.Instance.SensorHighAlarmAreaWeekList.FirstOrDefault(v => v.AreaName.Equals(area.AreaName));
                    if (sensorHighAlarmArea != null)
                    {
                        SensorHighAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = sensorHighAlarmArea.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorHighAlarmAreaList.Add(new SensorAlarm()
                        {
                            AreaName = area.AreaName,
                            AlarmCount = 0,
                        });
                    }
                }
            }
        }
    }
}
