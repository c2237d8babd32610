/*
 * Runs SQL statements that return no rows against one shared Enterprise Library Database and
 * returns the count that ExecuteNonQuery reports. One overload binds values by position as unnamed
 * parameters. The other reads named values off an object's properties through a list of
 * property-to-column maps.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Collections.Generic;
using System.Reflection;

namespace DbAccess
{
    public class NonQueryExecuter{
        private static Database db;
        static NonQueryExecuter()
        {
            // The static constructor resolves the Database once, and both overloads use it on
            // every call.
            db = EnterpriseLibraryContainer.Current.GetInstance<Database>();
        }
 

        public  static int Execute(string sql, params object[] parameters)
        {
            var cmd = db.GetSqlStringCommand(sql);
            if (parameters != null )
            {
                // Each value becomes an unnamed parameter in the order given; a null array adds
                // none.
                foreach (var p in parameters)
                {
                    var dbp = cmd.CreateParameter();
                    dbp.Value = p;
                    cmd.Parameters.Add(dbp);
                }
            }
            var result = 0;
            try
            {
                result = db.ExecuteNonQuery(cmd);
            }
            catch { }
            
            return result;
        }


        public static int Execute(string sql, string parameterPrefix, object source, IEnumerable<PropertyColumnMap> mappers)
        {
            var cmd = db.GetSqlStringCommand(sql);
            var st = source.GetType();
            foreach (var item in mappers)
            {
                var paramName = parameterPrefix + item.Column;
                // Only maps whose prefixed column name appears in the SQL, compared ignoring case,
                // add a parameter; with prefix "@" and column "Id", the map is used when the text
                // contains "@Id".
                if (sql.IndexOf(paramName , StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    var sp = st.GetProperty(item.Property);
                    var dbp=cmd.CreateParameter();
                    dbp.ParameterName = paramName;
                    dbp.Value =sp.GetValue(source,null);
                    cmd.Parameters.Add(dbp);
                }
            }
            var result = 0;
            try
            {
                result = db.ExecuteNonQuery(cmd);
            }
            catch { }
            
            return result;
        }
    }
}
