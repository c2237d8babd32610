// Stand-in for Enterprise Library 5 Data: Database over an ADO.NET provider factory, each call on its own
// connection, and the accessor and row mapping that DbAccess calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public interface IParameterMapper
    {
        void AssignParameters(DbCommand command, object[] parameterValues);
    }

    public interface IRowMapper<TResult>
    {
        TResult MapRow(IDataRecord row);
    }

    /// <summary>
    /// Concrete here, with a public constructor taking the connection string and provider factory;
    /// in Enterprise Library the Database class is abstract and this constructor belongs to
    /// GenericDatabase.
    /// </summary>
    public class Database
    {
        private readonly string connectionString;
        private readonly DbProviderFactory factory;

        public Database(string connectionString, DbProviderFactory factory)
        {
            this.connectionString = connectionString;
            this.factory = factory;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            var command = factory.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = query;
            return command;
        }

        /// <summary>
        /// Runs the command on a new connection, closed again before returning.
        /// </summary>
        public int ExecuteNonQuery(DbCommand command)
        {
            using (OpenConnection(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (OpenConnection(command))
            {
                return command.ExecuteScalar();
            }
        }

        public SqlStringAccessor<TResult> CreateSqlStringAccessor<TResult>(string sqlString, IParameterMapper parameterMapper, IRowMapper<TResult> rowMapper)
        {
            return new SqlStringAccessor<TResult>(this, sqlString, parameterMapper, rowMapper);
        }

        /// <summary>
        /// A new connection to the database, not yet opened.
        /// </summary>
        public DbConnection CreateConnection()
        {
            var connection = factory.CreateConnection();
            connection.ConnectionString = connectionString;
            return connection;
        }

        /// <summary>
        /// This always gives a new connection, even inside a TransactionScope, whereas Enterprise
        /// Library reuses one connection for every command in the same transaction.
        /// </summary>
        internal DbConnection OpenConnection(DbCommand command)
        {
            var connection = CreateConnection();
            connection.Open();
            command.Connection = connection;
            return connection;
        }
    }

    /// <summary>
    /// A query whose rows are read as they are enumerated.
    /// </summary>
    public class SqlStringAccessor<TResult>
    {
        private readonly Database database;
        private readonly string sqlString;
        private readonly IParameterMapper parameterMapper;
        private readonly IRowMapper<TResult> rowMapper;

        public SqlStringAccessor(Database database, string sqlString, IParameterMapper parameterMapper, IRowMapper<TResult> rowMapper)
        {
            this.database = database;
            this.sqlString = sqlString;
            this.parameterMapper = parameterMapper;
            this.rowMapper = rowMapper;
        }

        public IEnumerable<TResult> Execute(params object[] parameterValues)
        {
            using (var command = database.GetSqlStringCommand(sqlString))
            {
                parameterMapper.AssignParameters(command, parameterValues);
                using (database.OpenConnection(command))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return rowMapper.MapRow(reader);
                    }
                }
            }
        }
    }

    public static class MapBuilder<TResult> where TResult : new()
    {
        public static MapBuilderContext<TResult> MapNoProperties()
        {
            return new MapBuilderContext<TResult>();
        }
    }

    /// <summary>
    /// Collects property-to-column pairs: Map(property).ToColumn(column), then Build.
    /// </summary>
    public class MapBuilderContext<TResult> : IRowMapper<TResult> where TResult : new()
    {
        private readonly List<KeyValuePair<PropertyInfo, string>> maps = new List<KeyValuePair<PropertyInfo, string>>();
        private PropertyInfo property;

        public MapBuilderContext<TResult> Map(PropertyInfo property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            this.property = property;
            return this;
        }

        public MapBuilderContext<TResult> ToColumn(string columnName)
        {
            maps.Add(new KeyValuePair<PropertyInfo, string>(property, columnName));
            return this;
        }

        public IRowMapper<TResult> Build()
        {
            return this;
        }

        /// <summary>
        /// Each column value is converted to its property's type; DBNull leaves the property's default.
        /// </summary>
        public TResult MapRow(IDataRecord row)
        {
            var result = new TResult();
            foreach (var map in maps)
            {
                var value = row[map.Value];
                if (value is DBNull)
                {
                    continue;
                }
                var type = Nullable.GetUnderlyingType(map.Key.PropertyType) ?? map.Key.PropertyType;
                map.Key.SetValue(result, Convert.ChangeType(value, type, CultureInfo.CurrentCulture), null);
            }
            return result;
        }
    }
}
