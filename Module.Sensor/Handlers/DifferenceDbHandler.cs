/*
 * Records sensor readings in two SQLite databases, writing a reading only when it differs from the
 * last one kept for that sensor. Gather_Tick compares each tick with latestMessages and queues
 * changed readings in MessageBuffer, and readings entering Low or High in AlarmBuffer. Two
 * one-minute timers drain the buffers from the front in one transaction each. Each flush takes
 * only as many items as its buffer held when the timer fired, so later arrivals wait for the next
 * minute.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Timers;
using Gather;
using Infrastructure;
using Module.Sensor.Helpers;
using Module.Sensor.Models;
using SQLiteDBAccess;
using Transmission;
using Timer = System.Timers.Timer;
#endregion

namespace Module.Sensor.Handlers
{
    public class DifferenceDbHandler
    {
        /// <summary>
        /// Last recorded message per sensor id; a tick is written only if its state or
        /// concentration differs from the entry here.
        /// </summary>
        private readonly Dictionary<int, SensorMessage> latestMessages;

        public static DifferenceDbHandler Instance { get; private set; }

        /// <summary>
        /// Pending rows for the SensorMessage table, added and removed under a lock on the list
        /// itself because System.Timers.Timer fires on thread-pool threads.
        /// </summary>
        public List<SensorMessage> MessageBuffer { get; private set; }
        /// <summary>
        /// Pending rows for the SensorAlarm table, guarded the same way as MessageBuffer.
        /// </summary>
        public List<SensorMessage> AlarmBuffer { get; private set; }

        static DifferenceDbHandler()
        {
            Instance = new DifferenceDbHandler();
        }

        public DifferenceDbHandler()
        {
            latestMessages = new Dictionary<int, SensorMessage>();
            MessageBuffer = new List<SensorMessage>();
            AlarmBuffer = new List<SensorMessage>();

            // The interval is in milliseconds, so 60000 is one minute; the buffer count is read
            // when the timer fires and passed to the flush.
            var timer = new Timer { Interval = 60000 };
            timer.Elapsed += (sender, args) => CheckMsgBuffer(MessageBuffer.Count);
            timer.Start();

            var tUpdate = new Timer { Interval = 60000 };
            tUpdate.Elapsed += (sender, args) => CheckAlarmBuffer(AlarmBuffer.Count);
            tUpdate.Start();
        }

        /// <summary>
        /// Builds a record from the sensor's id and area, then fills the rest from the protocol
        /// message through InfUtility.SetProperties.
        /// </summary>
        protected SensorMessage CreateMessage(Models.Sensor sensor, bool isTimeout, ProtocolMessage protocolMessage)
        {
            var newMessage = new SensorMessage {SensorId = sensor.SensorId};
            // A sensor without an area is filed under area 0, as AddSensor stores it.
            if (sensor.Area != null)
                newMessage.AreaId = sensor.Area.AreaId;
            else
                newMessage.AreaId = 0;

            InfUtility.SetProperties(protocolMessage, newMessage);

            if (isTimeout)
                newMessage.SensorState = SensorLang.Instance.TimeoutText;

            return newMessage;
        }

        public void Gather_Tick(object sender, TickEventArgs e)
        {
            // A direct cast, so a target of another type throws; only a null target returns
            // quietly.
            var sensor = (Models.Sensor) e.Target;
            if (sensor == null)
                return;
            // Ticks before the sensor has any state text are ignored and do not seed
            // latestMessages.
            if (sensor.SensorState == null)
                return;

            SensorMessage newMessage = CreateMessage(sensor, e.IsTimeout, e.ProtocolMessage);
            newMessage.SensorState = sensor.SensorState;
            int sensorId = sensor.SensorId;
            
            if (latestMessages.ContainsKey(sensorId))
            {
                SensorMessage oldMessage = latestMessages[sensorId];

                // Example: after a kept state other than Low or High at concentration 10, a High
                // tick at 10 queues a message and an alarm; a later High tick at 12 queues only a
                // message.
                if (oldMessage.StateId != e.ProtocolMessage.StateId ||
                    oldMessage.Concentration != e.ProtocolMessage.Concentration)
                {
                    // Every change is written as a message; entering state 2 or 3 from another
                    // state is also written as an alarm.
                    switch (newMessage.StateId)
                    {
                        case State.Low:
                        case State.High:
                            if (oldMessage.StateId != newMessage.StateId)
                                AddAlarmMessage(newMessage);
                            AddMessage(newMessage);
                            break;
                        default:
                            AddMessage(newMessage);
                            break;
                    }
                    // The stored entry moves only on change, so each tick is compared with the
                    // last recorded reading, not the previous tick.
                    latestMessages[sensorId] = newMessage;
                }
            }
            else
            {
                lock (latestMessages)
                {
                    latestMessages.Add(sensorId, newMessage);
                }

                // A sensor's first reading always goes to the message buffer, and also to the
                // alarm buffer when it already starts Low or High.
                if (newMessage.StateId == State.Low || newMessage.StateId == State.High)
                {
                    AddAlarmMessage(newMessage);
                }
                AddMessage(newMessage);
            }
        }

        private void AddMessage(SensorMessage newMessage)
        {
            lock (MessageBuffer)
            {
                MessageBuffer.Add(newMessage);
            }
        }

        private void AddAlarmMessage(SensorMessage newMessage)
        {
            lock (AlarmBuffer)
            {
                AlarmBuffer.Add(newMessage);
            }
        }
        
        /// <summary>
        /// Takes the count captured when the timer fired; zero or less skips opening the database.
        /// </summary>
        private void CheckMsgBuffer(int count)
        {
            if (count <= 0)
                return;

            // The configured path is appended to the current directory as is, with no separator
            // added.
            using (var conn = new SQLiteConnection(
                "data source=" + Environment.CurrentDirectory + Configuration.Instance.MessageDBPath))
            {
                using (var cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    var sql = new SQLiteHelper(cmd);
                    sql.BeginTransaction();

                    // Each pass reads index 0 and then removes it, so rows are written oldest
                    // first and count items leave the buffer.
                    for (int i = 0; i < count; i++)
                    {
                        var message = MessageBuffer[0];
                        // Null entries are not written but are still removed.
                        if(message!=null)
                        {
                            var fields = new Dictionary<string, object>();
                            fields["SensorId"] = message.SensorId;
                            // Stored as text with four fractional-second digits, such as
                            // 14:05:07.1234 after a year-month-day date.
                            fields["MessageTime"] = message.MessageTime.ToString("yyyy-MM-dd HH:mm:ss.ffff");
                            fields["StateId"] = message.StateId;
                            fields["Concentration"] = message.Concentration;
                            sql.Insert("SensorMessage", fields);
                        }
                        lock(MessageBuffer)
                        {
                            MessageBuffer.RemoveAt(0);
                        }
                    }
                    // All inserts of one flush are committed as a single transaction.
                    sql.Commit();
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// Same drain as CheckMsgBuffer, into the alarm database's SensorAlarm table, storing the
        /// area and using the state id as the alarm type.
        /// </summary>
        private void CheckAlarmBuffer(int count)
        {
            if (count <= 0)
                return;

            using (var conn = new SQLiteConnection(
                "data source=" + Environment.CurrentDirectory + Configuration.Instance.AlarmDBPath))
            {
                using (var cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    var sql = new SQLiteHelper(cmd);
                    sql.BeginTransaction();

                    for (int i = 0; i < count; i++)
                    {
                        var message = AlarmBuffer[0];
                        if(message!=null)
                        {
                            var fields = new Dictionary<string, object>();
                            fields["AreaId"] = message.AreaId;
                            fields["SensorId"] = message.SensorId;
                            fields["AlarmType"] = message.StateId;
                            // The date of the reading, so an alarm just before midnight that is
                            // flushed after it still counts for its own day.
                            fields["AlarmTime"] = message.MessageTime.Date;
                            sql.Insert("SensorAlarm", fields);
                        }

                        lock (AlarmBuffer)
                        {
                            AlarmBuffer.RemoveAt(0);
                        }
                    }
                    sql.Commit();
                    conn.Close();
                }
            }
        }
    }
}
