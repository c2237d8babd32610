/*
 * Produces two day-by-day series, low and high, from the mediator's alarm Times records, spanning
 * the current calendar month or the current Monday-based week. ChangeAlarmTimes is the only
 * builder: it steps through each date of the range and appends to both output lists either the
 * matching record's AlarmCount or 0. Output is therefore dense and ordered by date, with the low
 * and high lists of equal length and aligned by index. Nothing rebuilds on its own; the lists
 * change only when ChangeAlarmTimes is called.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Module.Sensor.Models;

namespace Module.Sensor.ViewModels
{
    /// <summary>
    /// Builds daily low and high alarm totals for the current month or week from the Times lists.
    /// </summary>
    public class AlarmTimesViewModel : SensorViewModelBase
    {
        private bool alarmTimesChecked;

        /// <summary>
        /// Read by ChangeAlarmTimes to choose the range; the setter only raises PropertyChanged.
        /// </summary>
        public bool AlarmTimesChecked
        {
            get
            {
                return alarmTimesChecked;
            }
            set
            {
                alarmTimesChecked = value;
                RaisePropertyChanged("AlarmTimesChecked");
            }
        }

        public ObservableCollection<SensorState> SensorStates { get; set; }

        /// <summary>
        /// Created by the constructor, then cleared and refilled by each ChangeAlarmTimes call
        /// rather than replaced.
        /// </summary>
        public ObservableCollection<SensorAlarm> SensorLowAlarmTimesList { get; set; }

        public ObservableCollection<SensorAlarm> SensorHighAlarmTimesList { get; set; }

        public AlarmTimesViewModel()
        {
            // Uses LangConfig, which the base constructor has already assigned.
            WindowTitle = LangConfig.AlarmTimesLabel;

            SensorStates = SensorMediator.Instance.BasicSensorStates;
            SensorLowAlarmTimesList = new ObservableCollection<SensorAlarm>();
            SensorHighAlarmTimesList = new ObservableCollection<SensorAlarm>();
        }

        /// <summary>
        /// Example: on a day in February of a non-leap year with the box checked, each list gets 28
        /// entries dated the 1st to the 28th.
        /// </summary>
        public void ChangeAlarmTimes()
        {
            SensorLowAlarmTimesList.Clear();
            SensorHighAlarmTimesList.Clear();

            // Checked selects the month lists, unchecked the week lists; both lists are cleared
            // first.
            if (AlarmTimesChecked)
            {
                // Midnight of the first day of this month, e.g. on the 17th it goes back 16 days.
                var firstDayOfMonth = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date;
                // One entry per calendar day of the month, 28 to 31, with 0 for days without a
                // record.
                for (var i = 1; i <= DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month); i++)
                {
                    // Offset i - 1 makes the first entry the 1st of the month itself.
                    var date = firstDayOfMonth.AddDays(i - 1);
                    // Matches only if the stored AlarmTime is exactly midnight of that day.
                    var sensorLowAlarmTimesMon = SensorMediator.Instance.SensorLowAlarmTimesMonthList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    // Only the count is copied from the record; further records on the same
                    // midnight are ignored after the first.
                    if (sensorLowAlarmTimesMon != null)
                    {
                        SensorLowAlarmTimesList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorLowAlarmTimesMon.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorLowAlarmTimesList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = 0,
                        });
                    }

                    // High records are matched separately from low ones, so either may be missing
                    // for a given day.
                    var sensorHighAlarmTimesMon = SensorMediator.Instance.SensorHighAlarmTimesMonthList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    if (sensorHighAlarmTimesMon != null)
                    {
                        SensorHighAlarmTimesList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorHighAlarmTimesMon.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorHighAlarmTimesList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = 0,
                        });
                    }
                }
            }
            else
            {
                // Worked example: on a Saturday DayOfWeek is 6 and (6 + 6) % 7 = 5, so the range
                // starts five days earlier, on Monday at midnight.
                var today = DateTime.Now;
                // The week starts on Monday; Sunday (DayOfWeek 0) is its last day.
                var firstDayOfWeek = today.AddDays(-((Convert.ToInt32(today.DayOfWeek.ToString("d")) + 6) % 7)).Date;
                // Always exactly 7 entries, with 0 for days without a record.
                for (var i = 1; i <= 7; i++)
                {
                    // Dates run from Monday to the following Sunday, each at midnight, as the week
                    // lists must store them to match.
                    var date = firstDayOfWeek.AddDays(i - 1);
                    // Same exact-match rule as the month branch, but against the week lists.
                    var sensorLowAlarmTimesWk = SensorMediator.Instance.SensorLowAlarmTimesWeekList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    if (sensorLowAlarmTimesWk != null)
                    {
                        SensorLowAlarmTimesList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorLowAlarmTimesWk.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorLowAlarmTimesList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = 0,
                        });
                    }

                    var sensorHighAlarmTimesWk = SensorMediator.Instance.SensorHighAlarmTimesWeekList.FirstOrDefault(v => v.AlarmTime.Equals(date));
                    if (sensorHighAlarmTimesWk != null)
                    {
                        SensorHighAlarmTimesList.Add(new SensorAlarm()
                        {
                            AlarmTime = date,
                            AlarmCount = sensorHighAlarmTimesWk.AlarmCount,
                        });
                    }
                    else
                    {
                        SensorHighAlarmTimesList.Add(new SensorAlarm()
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
