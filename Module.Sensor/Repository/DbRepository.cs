/*
 * Persists areas, links and sensors, and queries sensor messages and alarms. Most SQL text and
 * column maps come from the shared Configuration instance, while the message filters are built in
 * code. Writes go through NonQueryExecuter, single values through ScalarExecuter and row lists
 * through Selector with a mapping table. Inserts run the configured statement, then read back the
 * last generated id only when exactly one row changed; sensor inserts also add link and area
 * association rows. Message queries use positional ? placeholders, so the argument order must
 * match the order in which clauses are appended.
 */
using DbAccess;
using Gather;
using HappyPrint;
using Infrastructure.Helpers;
using Module.Sensor.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Threading;

namespace Module.Sensor.Repository
{
    /// <summary>
    /// Holds no state beyond the configuration reference, so every call works directly against the
    /// database.
    /// </summary>
    class DbRepository : Module.Sensor.Repository.IRepository
    {

        /// <summary>
        /// Read once in the constructor; it supplies the query strings, the parameter prefix and
        /// the property-to-column maps used throughout the class.
        /// </summary>
        private readonly Configuration config;
        public DbRepository()
        {
            config = Configuration.Instance;
        }

        #region 区域操作相关

        /// <summary>
        /// 更新区域
        /// </summary>
        /// <param name="Area"></param>
        /// <returns></returns>
        public int UpdateArea(Area Area)
        {
            // The affected-row count from the executor is returned as is.
            return NonQueryExecuter.Execute(config.UpdateAreaQuery, config.DataBaseParameterPrefix, Area, config.AreaMaps);
        }

        /// <summary>
        /// 添加区域
        /// </summary>
        /// <param name="Area"></param>
        /// <returns></returns>
        public int InsertArea(Area Area)
        {
            var line = NonQueryExecuter.Execute(config.InsertAreaQuery, config.DataBaseParameterPrefix, Area, config.AreaMaps);
            int max = 0;
            // Only exactly one affected row triggers the id read-back. Zero or several rows return
            // 0, so 0 marks an insert with no usable id.
            if (line == 1)
            {
                // The new area id comes from a separate last-id query that runs after the insert.
                max = ScalarExecuter.Execute<int>(config.SelectLastAreaIdQuery);
            }
            return max;
        }

        /// <summary>
        /// 删除区域
        /// </summary>
        /// <param name="AreaId"></param>
        /// <returns></returns>
        public int DeleteArea(int AreaId)
        {
            return NonQueryExecuter.Execute(config.DeleteAreaQuery, AreaId);
        }

        /// <summary>
        /// 获取Area列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Area> GetAreas()
        {
            return new Selector<Area>(config.AreaMaps).Execute(config.SelectAreaQuery);
        }

        #endregion

        #region 传感器操作相关

        /// <summary>
        /// 删除传感器
        /// </summary>
        /// <param name="sensorId"></param>
        public void DeleteSensor(int sensorId)
        {
            // The sensor row and its link and area association rows are removed by three separate
            // statements, in this order.
            NonQueryExecuter.Execute(config.DeleteSensorQuery,sensorId);
            NonQueryExecuter.Execute(config.DeleteLinkSensorQuery,sensorId);
            NonQueryExecuter.Execute(config.DeleteAreaSensorQuery,sensorId);
        }

        /// <summary>
        /// 删除没有设备的传感器记录
        /// </summary>
        public void DeleteUnSensorMessage()
        {
            NonQueryExecuter.Execute(config.DeleteSensorMessageByUnSensorQuery);
        }

        /// <summary>
        /// 删除小于指定日期的传感器信息
        /// </summary>
        /// <param name="date"></param>
        public void DeleteSensorMessage(DateTime date)
        {
            NonQueryExecuter.Execute(config.DeleteSensorMessageByDateQuery,date);
        }
        /// <summary>
        /// 删除小于指定日期的告警信息
        /// </summary>
        /// <param name="date"></param>

        public void DeleteSensorAlarm(DateTime date)
        {
            NonQueryExecuter.Execute(config.DeleteSensorAlarmByDateQuery, date);
        }

        /// <summary>
        /// 删除小于指定日期的日志信息
        /// </summary>
        /// <param name="date"></param>
        public void DeleteLog(DateTime date)
        {
            NonQueryExecuter.Execute(config.DeleteLogByDateQuery, date);
        }

        /// <summary>
        /// 压缩数据库
        /// </summary>
        public void VacuumDb()
        {
            // Runs the literal vacuum statement, which rebuilds the database file so that space
            // freed by the date-based deletes is returned.
            NonQueryExecuter.Execute("vacuum");
        }

        /// <summary>
        /// 初始化打印Sql
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="stateIds"></param>
        private void InitPrintSqlState(ref StringBuilder sb, string stateIds)
        {
            // stateIds is a comma-separated list of single-quoted ids, and only its first entry is
            // checked for '0', which selects every positive state. For example, "'2','5'" builds "
            // and (StateId in ('2','5') or StateId >5)", while "'0','3'" builds " and StateId >0".
            var ids = stateIds.Split(',');
            if (ids[0].Equals("'0'"))//查询全部
            {
                sb.Append(" and StateId >0");
                return;
            }
            sb.Append(" and (StateId in (");
            // The ids are written into the SQL text rather than bound. Each one passes through
            // SanitizeStateId, and entries that are not integers are dropped, so only integer
            // values reach the statement.
            sb.Append(string.Join(",", ids.Select(SanitizeStateId).Where(id => id != null)));
            sb.Append(")");
            // Any '5' entry adds a StateId >5 branch, so choosing 5 also matches higher state
            // numbers. The loop stops at the first match, so the branch is added only once.
            foreach (var id in ids)
            {
                if (id.Equals("'5'"))
                {
                    sb.Append(" or StateId >5");
                    break;
                }
            }
            sb.Append(")");
        }

        /// <summary>
        /// 只接受数字状态编号
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static string SanitizeStateId(string id)
        {
            int value;
            // Strips whitespace and single quotes, then quotes the parsed integer again. For
            // example, " '03'" becomes "'3'", while "'x'" returns null.
            return int.TryParse(id.Trim().Trim('\''), out value) ? "'" + value + "'" : null;
        }

        /// <summary>
        /// 获取打印传感器状态信息条数
        /// </summary>
        /// <param name="stateIds"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public int GetPrintSensorMessagesCount(string stateIds, string startTime, string endTime)
        {
            var sb = new StringBuilder();
            // Uses the same time range and state filter as GetPrintSensorMessages, so the count
            // matches the rows that method pages through; startTime and endTime fill the between
            // bounds.
            sb.Append(" select count(*) from SensorMessage");
            sb.Append(" where MessageTime between ? and ?");
            InitPrintSqlState(ref sb, stateIds);
            return ScalarExecuter.Execute<int>(sb.ToString(), startTime, endTime);
        }

        /// <summary>
        /// 获取打印指定传感器状态
        /// </summary>
        /// <param name="stateIds"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="startIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IEnumerable<SensorMessage> GetPrintSensorMessages(string stateIds, string startTime, string endTime, int startIndex, int pageSize)
        {
            var sb = new StringBuilder();
            sb.Append(" select * from (");
            sb.Append(" select * from SensorMessage where MessageTime between ? and ?");
            InitPrintSqlState(ref sb, stateIds);
            // Limit and offset bind pageSize and (startIndex-1)*pageSize, so startIndex counts
            // from 1: startIndex 3 with pageSize 20 skips 40 rows. Paging happens inside the
            // subquery, before the join with sensor and before the order by, which sorts only the
            // returned page.
            sb.Append(" limit ? offset ?) a");
            sb.Append("  join sensor b on a.sensorid=b.sensorid");
            sb.Append(" order by a.sensorid, a.MessageTime");
            return new Selector<SensorMessage>(config.SensorMessageMaps).Execute(
                sb.ToString(),
                startTime, endTime,
                pageSize,
                (startIndex - 1) * pageSize);
        }

        /// <summary>
        /// 获取统计总条数
        /// </summary>
        /// <param name="isBlur"></param>
        /// <param name="position"></param>
        /// <param name="stateId"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public int GetSensorMessagesCount(bool isBlur, string position, int stateId, DateTime start, DateTime end)
        {
            var sb = new StringBuilder();
            sb.Append(" select count(*) from SensorMessage");
            sb.Append(" where MessageTime between ? and ?");
            // With isBlur, % is concatenated on both sides of the bound value, so any sensor whose
            // position contains the text matches; otherwise position must match exactly. Either
            // branch adds one placeholder, so position is always the third argument.
            if (isBlur)
                sb.Append(" and SensorId in (select sensorid from sensor where position like '%'||?||'%')");
            else
                sb.Append(" and SensorId in (select sensorid from sensor where position=?)");
            InitQuerySqlState(ref sb, stateId);
            // Arguments follow placeholder order: the two time bounds, then position, then the
            // single placeholder InitQuerySqlState adds for stateId.
            return ScalarExecuter.Execute<int>(sb.ToString(),
                                start, end, position, stateId);

        }
        /// <summary>
        /// 分页查询状态统计信息
        /// </summary>
        /// <param name="isBlur"></param>
        /// <param name="position"></param>
        /// <param name="stateId"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="startIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IEnumerable<SensorMessage> GetSensorMessages(bool isBlur, string position, int stateId, DateTime start, DateTime end, int startIndex, int pageSize)
        {
            var sb = new StringBuilder();
            sb.Append(" select * from (");
            sb.Append(" select * from SensorMessage where MessageTime between ? and ?");
            if (isBlur)
                sb.Append(" and SensorId in (select sensorid from sensor where position like '%'||?||'%')");
            else
                sb.Append(" and SensorId in (select sensorid from sensor where position=?)");
            InitQuerySqlState(ref sb, stateId);
            // Ordering sits inside the subquery before the limit, so pages run by sensor id and
            // then newest message first, and each page is a contiguous slice of that order.
            sb.Append(" order by  sensorid,MessageTime desc");
            sb.Append(" limit ? offset ?) a");
            sb.Append("  join sensor b on a.sensorid=b.sensorid");
            // Argument order is start, end, position and stateId, then the page size, then the
            // offset computed from the 1-based startIndex.
            return new Selector<SensorMessage>(config.SensorMessageMaps).Execute(
                sb.ToString(), start, end, position, stateId,
                pageSize,
                (startIndex - 1) * pageSize);
        }
        /// <summary>
        /// 获取指定传感器统计总条数
        /// </summary>
        /// <param name="sensorId"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public int GetSensorMessageCountBySensorId(int sensorId, int stateId, DateTime start, DateTime end)
        {
            var sb = new StringBuilder();
            sb.Append(" select count(*) from SensorMessage");
            sb.Append(" where MessageTime between ? and ?");
            // Same shape as GetSensorMessagesCount, with a direct sensor id filter in place of the
            // position subquery.
            sb.Append(" and sensorid=?");
            InitQuerySqlState(ref sb, stateId);
            return ScalarExecuter.Execute<int>(sb.ToString(),
                                start, end, sensorId, stateId);

        }

        /// <summary>
        /// 分页获取指定传感器统计信息
        /// </summary>
        /// <param name="sensorId"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="startIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IEnumerable<SensorMessage> GetSensorMessageBySensorId(int sensorId, int stateId, DateTime start, DateTime end, int startIndex, int pageSize)
        {
            var sb = new StringBuilder();
            sb.Append(" select * from (");
            sb.Append(" select * from SensorMessage where MessageTime between ? and ?");
            sb.Append(" and sensorid=?");
            InitQuerySqlState(ref sb, stateId);
            // Within one sensor, pages run newest first, and the offset arithmetic matches
            // GetSensorMessages.
            sb.Append(" order by MessageTime desc");
            sb.Append(" limit ? offset ?) a");
            sb.Append("  join sensor b on a.sensorid=b.sensorid");
            return new Selector<SensorMessage>(config.SensorMessageMaps).Execute(
                sb.ToString(), start, end, sensorId, stateId,
                pageSize,
                (startIndex - 1) * pageSize);
        }

        /// <summary>
        /// 初始化查询条件Sql
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="stateId"></param>
        private void InitQuerySqlState(ref StringBuilder sb, int stateId)
        {
            // State 0 matches every positive state; state 5 matches 5 and up, as in the print
            // filter.
            if (stateId == 0 || stateId == 5)
            {
                // Each branch appends exactly one placeholder, which is why every caller passes
                // stateId even for 0.
                sb.Append(stateId == 5 ? " and stateId >=?" : " and stateId >?");
                return;
            }
            sb.Append(" and stateId=?");
        }


        #endregion

        #region 线路操作相关

        /// <summary>
        /// 获取Link列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Link> GetLinks()
        {
            return new Selector<Link>(config.LinkMaps).Execute(config.SelectLinkQuery);
        }

        /// <summary>
        /// 更新线路
        /// </summary>
        /// <param name="Link"></param>
        public void UpdateLink(Link Link)
        {
            NonQueryExecuter.Execute(config.UpdateLinkQuery,
                config.DataBaseParameterPrefix, Link, config.LinkMaps);
        }

        /// <summary>
        /// 删除线路
        /// </summary>
        /// <param name="LinkId"></param>
        public void DeleteLink(int LinkId)
        {
            NonQueryExecuter.Execute(config.DeleteLinkQuery, LinkId);
        }

        /// <summary>
        /// 添加线路
        /// </summary>
        /// <param name="Link"></param>
        /// <returns></returns>
        public int InsertLink(Link Link)
        {
            var max = 0;
            var line = NonQueryExecuter.Execute(config.InsertLinkQuery, config.DataBaseParameterPrefix, Link, config.LinkMaps);
            // Same pattern as InsertArea: the new link id is read back only after exactly one
            // inserted row, otherwise 0 is returned.
            if (line == 1)
            {
                max = ScalarExecuter.Execute<int>(config.SelectLastLinkIdQuery);
            }
            return max;

        }

        #endregion

        #region Sensor操作相关

        /// <summary>
        /// 获取链路下的传感器
        /// </summary>
        /// <param name="LinkId"></param>
        /// <returns></returns>
        public IEnumerable<Models.Sensor> GetSensorsByLinkId(int LinkId)
        {
            return new Selector<Models.Sensor>(config.SensorMaps).Execute(config.SelectSensorQueryByLinkId, LinkId);
        }

        /// <summary>
        /// 获取区域内的传感器
        /// </summary>
        /// <param name="orgId"></param>
        /// <returns></returns>
        public IEnumerable<Models.Sensor> GetSensorsByOrgId(int orgId)
        {
            return new Selector<Models.Sensor>(config.SensorMaps).Execute(config.SelectSensorQueryByOrgId, orgId);
        }

        /// <summary>
        /// 添加传感器
        /// </summary>
        /// <param name="LinkId"></param>
        /// <param name="sensor"></param>
        /// <returns></returns>
        public int InsertSensor(int LinkId, int orgId, Models.Sensor sensor)
        {
            var max = 0;
            // The sensor row is inserted without its link or area; those associations are written
            // below once its id is known.
            var line = NonQueryExecuter.Execute(config.InsertSensorQuery, config.DataBaseParameterPrefix, sensor, config.SensorMaps);
            if (line == 1)
            {
                max = ScalarExecuter.Execute<int>(config.SelectLastSensorIdQuery);
                // A zero id skips both association inserts. In each insert, LinkId or orgId is
                // bound first and the new sensor id second.
                if (max != 0)
                {
                    NonQueryExecuter.Execute(config.InsertLinkSensorQuery, LinkId, max);
                    NonQueryExecuter.Execute(config.InsertAreaSensorQuery, orgId, max);
                }
            }

            return max;
        }

        /// <summary>
        /// 更新传感器
        /// </summary>
        /// <param name="sensor"></param>
        public void UpdateSensor(Models.Sensor sensor)
        {

            // Updates only the sensor row; ModifySensor runs the same update and also maintains
            // the area association.
            NonQueryExecuter.Execute(config.UpdateSensorQuery,
                config.DataBaseParameterPrefix, sensor, config.SensorMaps);
        }

        public void ModifySensor(Models.Sensor sensor)
        {
            NonQueryExecuter.Execute(config.UpdateSensorQuery,
                config.DataBaseParameterPrefix, sensor, config.SensorMaps);
            // Without an Area, only the sensor row is updated, and any existing area association
            // stays as it was.
            if (sensor.Area == null)
                return;
            // This is an upsert of the area association. A count of zero or less inserts the pair;
            // otherwise the configured update runs with the same AreaId and SensorId arguments.
            if (ScalarExecuter.Execute<int>(config.SelectAreaSensorCountQuery, 
                sensor.Area.AreaId, sensor.SensorId)<=0)
            {
                NonQueryExecuter.Execute(config.InsertAreaSensorQuery, sensor.Area.AreaId, sensor.SensorId);
            }
            else
            {
                NonQueryExecuter.Execute(config.UpdateAreaSensorQuery, sensor.Area.AreaId, sensor.SensorId);                
            }
        }

        /// <summary>
        /// xx个传感器发生过x种告警
        /// </summary>
        /// <param name="alarmType"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<SensorAlarm> GetSensorAlarmCountList(int alarmType, DateTime start, DateTime end)
        {
            // GetSensorAlarmCountList and GetSensorAlarmTimesList share SensorAlarmCountMaps and
            // the same alarmType, start, end argument order; they differ only in the configured
            // query.
            return new Selector<SensorAlarm>(config.SensorAlarmCountMaps).Execute(config.SelectSensorAlarmCountQuery, alarmType, start, end);
        }

        /// <summary>
        /// xx个传感器发生过x种告警
        /// </summary>
        /// <param name="alarmType"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<SensorAlarm> GetSensorAlarmTimesList(int alarmType, DateTime start, DateTime end)
        {
            return new Selector<SensorAlarm>(config.SensorAlarmCountMaps).Execute(config.SelectSensorAlarmTimesQuery, alarmType, start, end);
        }

        /// <summary>
        /// 区域内发生过x种告警的x个传感器
        /// </summary>
        /// <param name="alarmType"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<SensorAlarm> GetSensorAlarmAreaList(int alarmType, DateTime start, DateTime end)
        {
            // Uses the area mapping, which it shares with GetSensorAlarmByAreaList; that method
            // takes no filter arguments.
            return new Selector<SensorAlarm>(config.SensorAlarmAreaMaps).Execute(config.SelectSensorAlarmAreaQuery, alarmType, start, end);
        }

        /// <summary>
        /// 各区域内发生故障次数统计，依照区域名称、故障次数排序
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SensorAlarm> GetSensorAlarmByAreaList()
        {
            return new Selector<SensorAlarm>(config.SensorAlarmAreaMaps).Execute(config.SelectSensorAlarmByAreaQuery);
        }

        #endregion   

    }
}
