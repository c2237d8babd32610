/*
 * Turns the mediator's per-day low and high alarm count records into two series covering either
 * the whole current month or the current Monday-to-Sunday week, shown next to the shared basic
 * sensor states. ChangeAlarmCount does all the work: it empties both output lists, walks every day
 * of the chosen range in order and appends one entry per day to each list. Days with no stored
 * record still get an entry with count 0, so the two series always hold the same dates at the same
 * index.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Module.Sensor.Models;

namespace Module.Sensor.ViewModels
{
    /// <summary>
    /// Builds daily low and high alarm counts for the current month or week.
    /// </summary>
    public class AlarmCountViewModel : SensorViewModelBase
    {
        private bool alarmCountChecked;

        /// <summary>
        /// True makes ChangeAlarmCount use the month lists and false the week lists; setting it
        /// only notifies bindings and rebuilds nothing, so ChangeAlarmCount has to be called
        /// afterwards.
        /// </summary>
        public bool AlarmCountChecked
        {
            get
            {
                return alarmCountChecked;
            }
            set
            {
                alarmCountChecked = value;
                RaisePropertyChanged("AlarmCountChecked");
            }
        }

        public ObservableCollection<SensorState> SensorStates { get; set; }

        /// <summary>
        /// The constructor creates this instance and ChangeAlarmCount clears and refills it in
        /// place, so a view bound to it sees each rebuild.
        /// </summary>
        public ObservableCollection<SensorAlarm> SensorLowAlarmCountList { get; set; }

        public ObservableCollection<SensorAlarm> SensorHighAlarmCountList { get; set; }

        public AlarmCountViewModel()
        {
            // Read once at construction, after the base constructor has already set LangConfig.
            WindowTitle = LangConfig.AlarmCountLabel;

            SensorStates = SensorMediator.Instance.BasicSensorStates;
            SensorLowAlarmCountList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmCountList = new ObservableCollection<SensorAlarm>();
        }

        /// <summary>
        /// Rebuilds both lists from scratch; e.g. in a 30-day month each list ends with 30 entries
        /// when checked, and with 7 when unchecked.
        /// </summary>
        public void ChangeAlarmCount()
        {
            SensorLowAlarmCountList.Clear();
            SensorHighAlarmCountList.Clear();

            if (AlarmCountChecked)
            {
                // Midnight of the first day of this month, e.g. on the 17th it goes back 16 days.
                var firstDayOfMonth = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date;
                // One entry per calendar day of the month, 28 to 31, with 0 for days without a
                // record.
                for (var i = 1; i <= DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month); i++)
                {
                    // i starts at 1, so i - 1 gives offsets 0 up to the last day, e.g. 0 to 29 in
                    // a 30-day month.
                    var date = firstDayOfMonth.AddDays(i - 1);
                    // Matches only if the stored AlarmTime is exactly midnight of that day, since
                    // DateTime.Equals compares the full value.
                    var sensorLowAlarmCountMon = SensorMediator.Instance.SensorLowAlarmCountMonthList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    // When several records share that midnight, FirstOrDefault takes the first
                    // one's count and ignores the rest.
                    if (sensorLowAlarmCountMon != null)
                    {
                        SensorLowAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorLowAlarmCountMon.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorLowAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = 0,
                        });
                    }

                    // The high series is looked up on its own, so a day can have a low count and a
                    // high 0, or the reverse.
                    var sensorHighAlarmCountMon = SensorMediator.Instance.SensorHighAlarmCountMonthList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    if (sensorHighAlarmCountMon != null)
                    {
                        SensorHighAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorHighAlarmCountMon.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorHighAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = 0,
                        });
                    }
                }
            }
            else
            {
                // Worked example: on a Wednesday DayOfWeek is 3 and (3 + 6) % 7 = 2, so the start
                // is two days back; on a Sunday it is (0 + 6) % 7 = 6 days back.
                var today = DateTime.Now;
                // The week starts on Monday; Sunday (DayOfWeek 0) is its last day.
                var firstDayOfWeek = today.AddDays(-((Convert.ToInt32(today.DayOfWeek.ToString("d")) + 6) % 7)).Date;
                // Always exactly 7 entries, with 0 for days without a record.
                for (var i = 1; i <= 7; i++)
                {
                    // Midnight of each day from Monday through Sunday, which is the value a week
                    // record must hold to match.
                    var date = firstDayOfWeek.AddDays(i - 1);
                    // Reads the week lists rather than the month lists, with the same
                    // exact-midnight match as the month branch.
                    var sensorLowAlarmCountWk = SensorMediator.Instance.SensorLowAlarmCountWeekList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    if (sensorLowAlarmCountWk != null)
                    {
                        SensorLowAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorLowAlarmCountWk.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorLowAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = 0,
                        });
                    }

                    var sensorHighAlarmCountWk = SensorMediator.Instance.SensorHighAlarmCountWeekList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    if (sensorHighAlarmCountWk != null)
                    {
                        SensorHighAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorHighAlarmCountWk.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorHighAlarmCountList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = 0,
                        });
                    }
                }
            }
        }
    }
}
