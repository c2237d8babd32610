/*
 * Reads query rows into lists of objects whose properties are filled from the columns named in
 * PropertyColumnMap entries. Selector<TResult> builds an Enterprise Library row mapper once in its
 * constructor and reuses it on every Execute. The static Selector.Execute builds a RowMapper on
 * each call and creates each row's object with a factory the caller supplies. Both run the SQL
 * through a string accessor with ParameterMapper and copy the rows into a list before returning.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Globalization;
namespace DbAccess
{
    public class Selector<TResult> where TResult: new()
    {
        
        private readonly IRowMapper<TResult> rowMapper;
        private readonly Database db;
        public Selector(IEnumerable<PropertyColumnMap> maps)
        {
            // Starting from no mapped properties means only the listed maps fill the object.
            var builder = MapBuilder<TResult>.MapNoProperties();
            var type = typeof(TResult);
            foreach (var m in maps)
            {
                var pi = type.GetProperty(m.Property);
                builder = builder.Map(pi).ToColumn(m.Column);
            }
            rowMapper = builder.Build();
            this.db = EnterpriseLibraryContainer.Current.GetInstance<Database>();
        }

        public IEnumerable<TResult> Execute(string sql, params  object[] parameters)
        {
            var accesor = db.CreateSqlStringAccessor<TResult>(sql,
                    new ParameterMapper(), rowMapper);
            IEnumerable<TResult> result = null;
            // A null or empty array takes the parameterless accessor call instead of passing the
            // values on.
            if (parameters == null || parameters.Length == 0)
            {
                result = accesor.Execute();
            }
            else
            {
                result = accesor.Execute(parameters);
            }
            // ToList reads every row before returning, so callers get a filled list rather than a
            // lazy sequence.
            result=result.ToList();
            return result;
        }



        
    }

    public static class Selector
    {
        public static IEnumerable<TResult> Execute<TResult>(IEnumerable<PropertyColumnMap> maps,Func<TResult> create,string sql, params  object[] parameters)
        {
            var rowmapper = new RowMapper<TResult>(maps,create);

            var db = EnterpriseLibraryContainer.Current.GetInstance<Database>();

            var accesor = db.CreateSqlStringAccessor(sql, new ParameterMapper(), rowmapper);
            IEnumerable<TResult> result = null;
            if (parameters == null || parameters.Length == 0)
            {
                result = accesor.Execute();
            }
            else
            {
                result = accesor.Execute(parameters);
            }
            result = result.ToList();
            return result;
        }
    }
    class RowMapper<TResult>:IRowMapper<TResult> 
    {
        readonly Dictionary<string,PropertyInfo> maps;
        readonly Func<TResult> create;

        public RowMapper(IEnumerable<PropertyColumnMap> maps,Func<TResult> create) 
        {
            var resultType=typeof(TResult);
            // The dictionary is keyed by column name, so two maps with the same Column make
            // ToDictionary throw.
            this.maps = maps.ToDictionary(m => m.Column, m => resultType.GetProperty(m.Property));
            this.create = create;
        }



        public TResult MapRow(IDataRecord row)
        {
            // The factory runs once per row, giving each row its own object with any defaults the
            // factory sets.
            var result = create();
            
            foreach (var m in maps)
            {
                var v = row[m.Key];
                if (v != null)
                {
                    var sourceType = v.GetType();
                    var resultType = m.Value.PropertyType;
                    // An exact type match is assigned directly. DBNull leaves the property at the
                    // value the factory gave it, and any other type is converted with invariant
                    // culture, to the underlying type of a nullable property.
                    if (sourceType == resultType)
                    {
                        m.Value.SetValue(result, v, null);
                    }
                    else if (sourceType != typeof(DBNull))
                    {
                        // For example, an int column read into an int? property has a different
                        // type, so the value is converted to int and then assigned; a decimal 3
                        // read into an int property becomes 3.
                        var realValue = Convert.ChangeType(v, Nullable.GetUnderlyingType(resultType) ?? resultType,CultureInfo.InvariantCulture);
                        m.Value.SetValue(result, realValue, null);
                    }
                }
            }
            return result;
        }
    }
}
