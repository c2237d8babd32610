using System;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
namespace DbAccess
{
    public class ScalarExecuter
    {
        private static Database db;
        static ScalarExecuter()
        {
            db = EnterpriseLibraryContainer.Current.GetInstance<Database>();
        }

        /// <summary>
        /// Binds parameters by position, like NonQueryExecuter, but does not catch exceptions.
        /// </summary>
        public static T Execute<T>(string sql, params object[] parameters)
        {
            var cmd = db.GetSqlStringCommand(sql);
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    var dbp = cmd.CreateParameter();
                    dbp.Value = p;
                    cmd.Parameters.Add(dbp);
                }
            }
            // DBNull (e.g. max over no rows), or null when no row comes back, gives default(T); a
            // nullable T takes the value converted to its underlying type.
            var value = db.ExecuteScalar(cmd);
            if (value == null || value is DBNull)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }
    }
}
