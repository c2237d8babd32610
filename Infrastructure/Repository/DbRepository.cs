using System;
using System.Collections.Generic;
using DbAccess;
using Infrastructure.Models;

namespace Infrastructure.Repository
{
    /// <summary>
    /// The operation log in the database, through DbAccess; its SQL and column maps come from
    /// the Infrastructure configuration.
    /// </summary>
    public class DbRepository
    {
        private Configuration config
        {
            get { return Configuration.Instance; }
        }

        public void InsertLog(Log log)
        {
            NonQueryExecuter.Execute(config.InsertLogQuery, config.DataBaseParameterPrefix, log, config.LogMaps);
        }

        /// <summary>
        /// Number of log rows with OperateTime from start to end, both included.
        /// </summary>
        public int GetLogCount(DateTime start, DateTime end)
        {
            return ScalarExecuter.Execute<int>(config.SelectLogCountQuery, start, end);
        }

        /// <summary>
        /// Up to count log rows with OperateTime from start to end in time order, skipping the
        /// first offset rows.
        /// </summary>
        public IEnumerable<Log> GetLogs(DateTime start, DateTime end, int offset, int count)
        {
            return new Selector<Log>(config.LogMaps).Execute(config.SelectLogsQuery, start, end, count, offset);
        }
    }
}
