/*
 * Keeps a shared list of sensors that are in a notifying state, and sounds a siren while that list
 * is not empty. Gather_Tick handles each reading: it drops stopped or deleted sensors, then checks
 * the sensor's StateId against BasicSensorStates entries flagged Notify. It then adds the sensor
 * to or removes it from SensorMediator.Instance.AlarmSensors under a lock, and tells the camera
 * part. The constructor queues CheckBuffer on the thread pool. CheckBuffer replays the siren while
 * alarms remain and the bell is on, then sleeps on AlarmArrivedEvent until Gather_Tick signals a
 * new notifying reading.
 */
using System.Linq;
using System.Media;
using System.Threading;
using Gather;
using Infrastructure;
using Infrastructure.Helpers;
using Module.Sensor.Models;
using System;

namespace Module.Sensor.Handlers
{
    public class NotificationHandler
    {
        /// <summary>
        /// The static constructor fills this, but the constructor is public, so any extra instance
        /// would start its own siren loop.
        /// </summary>
        public static NotificationHandler Instance { get; private set; }
        static NotificationHandler()
        {
            Instance = new NotificationHandler();
        }
        public NotificationHandler()
        {
            // The wav path is built from the process's current directory, so it depends on the
            // working directory at startup.
            alarmPlayer = new SoundPlayer()
            {
                SoundLocation = System.Environment.CurrentDirectory + "\\Resources\\Audio\\SIREN2.wav"
            };
            // Auto-reset, so each Set releases one WaitOne and then resets itself.
            AlarmArrivedEvent = new AutoResetEvent(false);
            ThreadPool.QueueUserWorkItem(CheckBuffer);
        }
        /// <summary>
        /// Volatile because it is written by the background loop.
        /// </summary>
        private volatile bool isPlaying;
        private readonly SoundPlayer alarmPlayer;
        public AutoResetEvent AlarmArrivedEvent { get; private set; }
        public void Gather_Tick(object sender, TickEventArgs e)
        {
            Module.Sensor.Models.Sensor s = e.Target as Module.Sensor.Models.Sensor;
            if (s == null)
            {
                return;
            }
            //是否被停止
            if (s.IsStop)
            {
                return;
            }
            try
            {
                if (SensorMediator.Instance.AllSensors.FirstOrDefault(o => o.SensorId == s.SensorId) == null)
                {
                    //设备可能被删除了
                    return;
                }
            }
            catch
            {
                //System.InvalidOperationException: InvalidOperation_EnumFailedVersion
                //这个异常可以忽略。不再封装新的集合，为了减小内存开销。
                return;
            }
            // A sensor counts as alarming only if some basic state has the same StateId and has
            // Notify set.
            bool inAlarm = SensorMediator.Instance.BasicSensorStates.FirstOrDefault(o => o.StateId.Equals(s.StateId) && o.Notify) != null;
            lock (SensorMediator.Instance.AlarmSensors)
            {
                Module.Sensor.Models.Sensor sensor = null;
                // After this loop, sensor is non-null exactly when AlarmSensors already holds an
                // entry with this SensorId.
                for (int i = 0; i < SensorMediator.Instance.AlarmSensors.Count; i++)
                {
                    if (SensorMediator.Instance.AlarmSensors[i].SensorId == s.SensorId)
                    {
                        sensor = s;
                    }
                }
                if (inAlarm)
                {
                    //是新来的还是再来的？
                    if (sensor == null)
                    {
                        //是新来的
                        CollectionHelper.BeginInvokeAdd(SensorMediator.Instance.AlarmSensors, s);
                        // The camera is told only on the first notifying reading, not on repeats.
                        CameraGoToPreset(s, true);
                    }
                    // Set on every notifying reading, repeats included, so the loop wakes again
                    // even after it left because the bell was off.
                    this.AlarmArrivedEvent.Set();
                }
                else
                {
                    if (sensor != null)
                    {
                        //从监控器中移除
                        CollectionHelper.InvokeRemove(SensorMediator.Instance.AlarmSensors, sensor);
                        // The camera is told the alarm ended only for a sensor that was in the
                        // list.
                        CameraGoToPreset(sensor, false);
                    }
                }
            }
        }

        /// <summary>
        /// Tells the camera part that the sensor's alarm starts or ends.
        /// </summary>
        private static void CameraGoToPreset(Module.Sensor.Models.Sensor s, bool isAlarm)
        {
            // Sends a snapshot of the sensor's current values with IsAlarm set to mark the start
            // or end.
            InfMediator.Instance.CameraGoToPreset(new Infrastructure.Event.SensorModel { Id = s.SensorId, Name = s.SensorName, SensorState = s.SensorState, GasName = s.GasName, Concentration = s.Concentration, GasUnit = s.GasUnit, IsAlarm = isAlarm });
        }

        private void CheckBuffer(object state)
        {
            while (true)
            {
                // Plays one siren after another for as long as the list has entries.
                while (SensorMediator.Instance.AlarmSensors.Count > 0)
                {
                    if (SensorMediator.Instance.IsTurnOnBell)
                    {
                        if (!isPlaying)
                        {
                            isPlaying = true;
                            // Waits 200 ms before each play, which puts a gap between repeats.
                            System.Threading.Thread.Sleep(200);
                            // PlaySync blocks this worker thread until the wav finishes, so plays
                            // never overlap.
                            alarmPlayer.PlaySync();
                            isPlaying = false;
                        }
                    }
                    else
                    {
                        // With the bell off, the loop leaves the inner loop and waits for the next
                        // signal instead of spinning.
                        break;
                    }
                }
                // Blocks until Gather_Tick calls Set, then checks the list again.
                AlarmArrivedEvent.WaitOne();
            }
        }
    }
}
