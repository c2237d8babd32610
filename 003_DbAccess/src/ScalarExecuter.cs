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
            // Convert.ChangeType throws if the scalar is DBNull, or null when no row comes back,
            // and T is a value type.
            var result = (T)Convert.ChangeType(db.ExecuteScalar(cmd), typeof(T));
            return result;
        }
    }
}
