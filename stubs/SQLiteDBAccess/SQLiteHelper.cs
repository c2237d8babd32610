// Stand-in for the SQLiteDBAccess library: the SQLiteHelper members the Portable and Sensor modules call,
// over System.Data.SQLite. Values are bound as parameters: "?" placeholders take the object[] in order.
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace SQLiteDBAccess
{
    /// <summary>
    /// Runs SQL on a command whose connection the caller has opened.
    /// </summary>
    public class SQLiteHelper
    {
        private readonly SQLiteCommand cmd;

        public SQLiteHelper(SQLiteCommand command)
        {
            cmd = command;
        }

        /// <summary>
        /// Starts a transaction on the command's connection; later statements run inside it.
        /// </summary>
        public void BeginTransaction()
        {
            cmd.Transaction = cmd.Connection.BeginTransaction();
        }

        public void Commit()
        {
            cmd.Transaction.Commit();
        }

        /// <summary>
        /// Inserts one row: each key is a column, each value its parameter.
        /// </summary>
        public int Insert(string tableName, Dictionary<string, object> columns)
        {
            cmd.CommandText = string.Format("insert into {0} ({1}) values ({2})", tableName,
                string.Join(",", columns.Keys), string.Join(",", columns.Keys.Select(k => "@" + k)));
            cmd.Parameters.Clear();
            foreach (var column in columns)
            {
                cmd.Parameters.AddWithValue("@" + column.Key, column.Value);
            }
            return cmd.ExecuteNonQuery();
        }

        public DataTable Select(string sql, params object[] parameters)
        {
            Prepare(sql, parameters);
            var table = new DataTable();
            using (var adapter = new SQLiteDataAdapter(cmd))
            {
                adapter.Fill(table);
            }
            return table;
        }

        public int Execute(string sql, params object[] parameters)
        {
            Prepare(sql, parameters);
            return cmd.ExecuteNonQuery();
        }

        public object ExecuteScalar(string sql, params object[] parameters)
        {
            Prepare(sql, parameters);
            return cmd.ExecuteScalar();
        }

        private void Prepare(string sql, object[] parameters)
        {
            cmd.CommandText = sql;
            cmd.Parameters.Clear();
            foreach (var value in parameters ?? new object[0])
            {
                cmd.Parameters.Add(new SQLiteParameter { Value = value });
            }
        }
    }
}
