/*
 * Defines a class with only an empty constructor and no other members.
 */
using System.Timers;
using Module.Sensor.Helpers;

namespace Module.Sensor.Timers
{
    /// <summary>
    ///  保存报警数据的定时器
    /// </summary>
    public class SaveAlarmTimer
    {
        public SaveAlarmTimer()
        {           
        }
    }
}
