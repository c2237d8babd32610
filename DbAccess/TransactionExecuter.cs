/*
 * Runs statements inside one explicit transaction held on a static connection, which every caller
 * in the process shares. BeginTransaction must come first: it opens the connection and sends the
 * begin statement. Each Execute overload then attaches its command to that same connection, and
 * Commit or Rollback ends the transaction and closes it. Execute after Commit or Rollback finds
 * the connection closed.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Collections.Generic;
using System.Reflection;
using System.Data.Common;
namespace DbAccess
{
    /// <summary>
    /// Sends transaction statements as SQL text through the shared Database instance, all on the
    /// one connection that BeginTransaction opens and Commit or Rollback closes.
    /// </summary>
    public class TransactionExecuter
    {
        private static Database db;
        /// <summary>
        /// Set only by BeginTransaction; Commit and Rollback close it but leave the reference in
        /// place.
        /// </summary>
        private static DbConnection connection;

        static TransactionExecuter()
        {
            db = EnterpriseLibraryContainer.Current.GetInstance<Database>();
        }


        public static void BeginTransaction()
        {

            connection = db.CreateConnection();
            connection.Open();
            var cmd = db.GetSqlStringCommand("begin transaction;");
            // Every command here is pointed at this connection so that the begin, the statements
            // and the commit all share one session.
            cmd.Connection = connection;
            cmd.ExecuteNonQuery();
 

        }

        public static void Commit()
        {
            var cmd = db.GetSqlStringCommand("commit;");
            cmd.Connection = connection;
            cmd.ExecuteNonQuery();
            // Close runs only after the commit succeeds; if the commit throws, the connection
            // stays open.
            connection.Close();
        }

        public static void Rollback()
        {
            var cmd = db.GetSqlStringCommand("rollback");
            cmd.Connection = connection;
            cmd.ExecuteNonQuery();
            connection.Close();
        }

        /// <summary>
        /// Unlike NonQueryExecuter, exceptions pass through to the caller.
        /// </summary>
        public static void Execute(string sql,params object[] parameters)
        {
            var cmd = db.GetSqlStringCommand(sql);
            if (parameters != null)
            {
                // Parameters get no names, so their order must match the placeholders in sql.
                foreach (var p in parameters)
                {
                    var dbp=cmd.CreateParameter();
                    dbp.Value = p;
                    cmd.Parameters.Add(dbp);
                }
            }
            cmd.Connection = connection;
            cmd.ExecuteNonQuery();
        }

        public static void Execute(string sql,string parameterPrefix, object source, IEnumerable<PropertyColumnMap> mappers)
        {
            var cmd = db.GetSqlStringCommand(sql);
            var st = source.GetType();
            foreach (var item in mappers)
            {
                // For prefix "@" and Column "Id" this gives "@Id".
                var paramName = parameterPrefix + item.Column;
                // The same case-insensitive substring test as NonQueryExecuter, so a longer
                // parameter name that starts with this one also matches.
                if (sql.IndexOf(paramName, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    // A Property that source lacks gives null here, and the GetValue call below
                    // then throws.
                    var sp = st.GetProperty(item.Property);
                    var dbp = cmd.CreateParameter();
                    dbp.ParameterName = paramName;
                    dbp.Value = sp.GetValue(source, null);
                    cmd.Parameters.Add(dbp);
                }
            }
            cmd.Connection = connection;
            cmd.ExecuteNonQuery();
        }
    }
}
