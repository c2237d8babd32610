/*
 * Tests the sensor repository against the prepared SQLite test database. Rows are written straight
 * into the tables with SQLiteHelper, then the alarm statistics, message filtering and paging,
 * print selections and purges are checked. Row and Insert write raw table rows, one transaction
 * per call. Alarm and Message shape SensorAlarm and SensorMessage rows, with message times stored
 * as formatted text. The tests use their own ids, such as 901 and 9001, and filter by them where a
 * query sees the whole table.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Module.Sensor.Models;
using Module.Sensor.Repository;
using SQLiteDBAccess;
using Xunit;

namespace Tests.Sensor
{
    /// <summary>
    /// The repository's statistics and history queries, with the shipped SQL and column maps, over
    /// rows stored the way DifferenceDbHandler stores them.
    /// </summary>
    public class SensorRepositoryTests
    {
        /// <summary>
        /// A fresh repository per test, since xUnit creates an instance for each test.
        /// </summary>
        private readonly IRepository repository;

        public SensorRepositoryTests()
        {
            TestDatabase.Prepare();
            repository = new DbRepository();
        }

        private static Dictionary<string, object> Row(params object[] pairs)
        {
            var row = new Dictionary<string, object>();
            // The arguments alternate column name and value, so Row("AreaId", 901, "AreaName",
            // "Boiler room") gives two entries. An odd count makes pairs[i + 1] throw on the last
            // name.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                row[(string)pairs[i]] = pairs[i + 1];
            }
            return row;
        }

        private static void Insert(string table, params Dictionary<string, object>[] rows)
        {
            using (var conn = new SQLiteConnection("data source=" + TestDatabase.FileName))
            using (var cmd = new SQLiteCommand())
            {
                conn.Open();
                cmd.Connection = conn;
                var sql = new SQLiteHelper(cmd);
                // All rows of one call are committed together, so a query sees either all of them
                // or none.
                sql.BeginTransaction();
                foreach (var row in rows)
                {
                    sql.Insert(table, row);
                }
                sql.Commit();
            }
        }

        private static Dictionary<string, object> Alarm(int areaId, int sensorId, int alarmType, DateTime day)
        {
            return Row("AreaId", areaId, "SensorId", sensorId, "AlarmType", alarmType, "AlarmTime", day);
        }

        private static Dictionary<string, object> Message(int sensorId, DateTime time, int stateId, double concentration)
        {
            // MessageTime is written as text with four fraction digits. The queries must read it
            // back as a DateTime equal to the time given.
            return Row("SensorId", sensorId, "MessageTime", time.ToString("yyyy-MM-dd HH:mm:ss.ffff"), "StateId", stateId, "Concentration", concentration);
        }

        [Fact]
        public void AlarmStatisticsCountSensorsAndAlarmsPerDayAndPerArea()
        {
            var day = new DateTime(2002, 3, 4);
            Insert("Area", Row("AreaId", 901, "AreaName", "Boiler room"), Row("AreaId", 902, "AreaName", "Tank farm"));
            Insert("SensorAlarm",
                Alarm(901, 9001, State.Low, day), Alarm(901, 9001, State.Low, day), Alarm(901, 9002, State.Low, day),
                Alarm(901, 9001, State.High, day), Alarm(902, 9003, State.Low, day.AddDays(1)));
            var end = day.AddDays(6);

            // On day, sensor 9001 raised two Low alarms and 9002 one, which is 2 sensors but 3
            // alarms. On the next day 9003 raised one, giving 1 and 1. The High alarm of 9001
            // counts only when High is asked for.
            var sensorsPerDay = repository.GetSensorAlarmCountList(State.Low, day, end).ToList();
            Assert.Equal(new[] { day, day.AddDays(1) }, sensorsPerDay.Select(a => a.AlarmTime));
            Assert.Equal(new[] { 2, 1 }, sensorsPerDay.Select(a => a.AlarmCount));
            Assert.Equal(new[] { 3, 1 }, repository.GetSensorAlarmTimesList(State.Low, day, end).Select(a => a.AlarmCount));
            Assert.Equal(1, repository.GetSensorAlarmCountList(State.High, day, end).Single().AlarmCount);
            // A window before every stored alarm gives an empty list.
            Assert.Empty(repository.GetSensorAlarmCountList(State.Low, day.AddDays(-7), day.AddDays(-1)));

            var areas = repository.GetSensorAlarmAreaList(State.Low, day, end).ToList();
            // Area 901 counts 2 because the per-area figure is distinct sensors (9001 and 9002),
            // not its three Low alarms.
            Assert.Equal(new[] { 901, 902 }, areas.Select(a => a.AreaId));
            Assert.Equal(new[] { "Boiler room", "Tank farm" }, areas.Select(a => a.AreaName));
            Assert.Equal(new[] { 2, 1 }, areas.Select(a => a.AlarmCount));

            // This query takes no type or date, so area 901 counts all four of its alarms, three
            // Low and one High. Filtering to 901 and 902 leaves out other rows in the database.
            var allTime = repository.GetSensorAlarmByAreaList().Where(a => a.AreaId == 901 || a.AreaId == 902).ToList();
            Assert.Equal(new[] { "Boiler room", "Tank farm" }, allTime.Select(a => a.AreaName));
            Assert.Equal(new[] { 4, 1 }, allTime.Select(a => a.AlarmCount));
        }

        [Fact]
        public void MessageQueriesFilterPageAndJoinTheStoredMessagesWithTheirSensor()
        {
            Insert("Sensor",
                Row("SensorId", 9101, "SensorNo", "7", "Position", "Hall A", "GasName", "甲烷", "GasUnit", "%LEL"),
                Row("SensorId", 9102, "SensorNo", "8", "Position", "Hall B", "GasName", "氨气", "GasUnit", "ppm"));
            var t = new DateTime(2002, 5, 6, 8, 0, 0);
            Insert("SensorMessage",
                Message(9101, t, 1, 0), Message(9101, t.AddMinutes(1), 2, 12.5), Message(9101, t.AddMinutes(2), 3, 30),
                Message(9102, t.AddMinutes(3), 2, 11), Message(9101, t.AddDays(1), 1, 0));
            // The window ends at the last second of t's day, so the message a day later falls
            // outside it.
            var end = t.Date.Add(new TimeSpan(23, 59, 59));

            // state 0 is every state; the exact position and the blurred one
            Assert.Equal(3, repository.GetSensorMessagesCount(false, "Hall A", 0, t.Date, end));
            // "Hall" matches Hall A and Hall B. State 2 then leaves 9101 at +1 minute and 9102 at
            // +3 minutes, giving 2. The exact "Hall A" with state 0 counts 9101's three messages
            // of the day.
            Assert.Equal(2, repository.GetSensorMessagesCount(true, "Hall", 2, t.Date, end));

            // ordered by sensor, newest first, each message with its sensor's columns
            var first = repository.GetSensorMessages(true, "Hall", 0, t.Date, end, 1, 2).ToList();
            // Page 1 of size 2 holds 9101's two newest messages, at +2 and +1 minutes.
            Assert.Equal(new[] { t.AddMinutes(2), t.AddMinutes(1) }, first.Select(m => m.MessageTime));
            Assert.Equal(new[] { 3, 2 }, first.Select(m => m.StateId));
            Assert.Equal(30, first[0].Concentration);
            Assert.Equal("Hall A", first[0].Position);
            Assert.Equal("%LEL", first[0].GasUnit);
            // Page 2 holds 9101's remaining message at +0 and then 9102's, so the second entry
            // carries Hall B.
            var second = repository.GetSensorMessages(true, "Hall", 0, t.Date, end, 2, 2).ToList();
            Assert.Equal(new[] { 9101, 9102 }, second.Select(m => m.SensorId));
            Assert.Equal("Hall B", second[1].Position);

            // Widening the window by a day brings in 9101's next-day message, so 3 + 1 = 4.
            Assert.Equal(4, repository.GetSensorMessageCountBySensorId(9101, 0, t.Date, end.AddDays(1)));
            // Of 9101's messages in the day, only the one at +1 minute has state 2.
            Assert.Equal(t.AddMinutes(1), repository.GetSensorMessageBySensorId(9101, 2, t.Date, end, 1, 10).Single().MessageTime);

            // the print selection: listed states only, or every state when it starts with '0'
            string from = t.ToString("yyyy-MM-dd HH:mm:ss"), to = end.ToString("yyyy-MM-dd HH:mm:ss");
            // States '2','3' match 9101's messages at +1 and +2 minutes and 9102's at +3, giving
            // 3. '0' takes all four messages from t to the end of the day.
            Assert.Equal(3, repository.GetPrintSensorMessagesCount("'2','3'", from, to));
            Assert.Equal(4, repository.GetPrintSensorMessagesCount("'0'", from, to));
            // Unlike GetSensorMessages above, this page lists the earlier of 9101's two readings
            // first.
            Assert.Equal(new[] { 12.5, 30 }, repository.GetPrintSensorMessages("'2','3'", from, to, 1, 2).Select(m => m.Concentration));

            // state 5 takes in itself and every state above it, as the print selection does
            Insert("Sensor", Row("SensorId", 9103, "Position", "Yard"));
            Insert("SensorMessage", Message(9103, t.AddDays(2), 5, 0), Message(9103, t.AddDays(2).AddMinutes(1), 6, 0));
            // Both of 9103's messages lie two days on, inside the widened window. Filter 5 counts
            // the one with state 5 and the one with state 6, giving 2.
            Assert.Equal(2, repository.GetSensorMessagesCount(false, "Yard", 5, t.Date, end.AddDays(2)));
        }

        [Fact]
        public void PurgeDropsWhatIsOlderThanTheCutoffAndTheMessagesOfRemovedSensors()
        {
            Insert("Sensor", Row("SensorId", 9201, "Position", "Hall C"));
            var old = new DateTime(1990, 1, 1, 12, 0, 0);
            var kept = old.AddDays(10);
            Insert("SensorMessage", Message(9201, old, 1, 0), Message(9201, kept, 1, 0), Message(9299, kept, 1, 0));
            Insert("SensorAlarm", Alarm(903, 9201, State.Low, old.Date), Alarm(903, 9201, State.Low, kept.Date));

            // With the cutoff at old plus one day, the message and alarm on old go and those ten
            // days later stay.
            repository.DeleteSensorMessage(old.AddDays(1));
            repository.DeleteSensorAlarm(old.AddDays(1));
            // Sensor 9299 has no Sensor row, so its message is removed here although it is newer
            // than the cutoff.
            repository.DeleteUnSensorMessage();

            Assert.Equal(kept, repository.GetSensorMessageBySensorId(9201, 0, old.Date, kept.AddDays(1), 1, 10).Single().MessageTime);
            Assert.Equal(0, repository.GetSensorMessageCountBySensorId(9299, 0, old.Date, kept.AddDays(1)));
            // Only the alarm on kept.Date is left after the purge.
            Assert.Equal(new[] { kept.Date }, repository.GetSensorAlarmTimesList(State.Low, old.Date, kept.Date).Select(a => a.AlarmTime));
        }
    }
}
