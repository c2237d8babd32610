using System;
using System.Collections.Generic;
using System.Data;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Turns the rows of a table into models, filling each property from the column of the same
    /// name; a date held as text is parsed.
    /// </summary>
    public static class ModelConvertHelper<T> where T : new()
    {
        public static IEnumerable<T> ConvertToModel(DataTable dt)
        {
            var models = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T model = new T();
                foreach (var property in typeof(T).GetProperties())
                {
                    if (!property.CanWrite || !dt.Columns.Contains(property.Name))
                        continue;
                    object value = row[property.Name];
                    if (value == DBNull.Value)
                        continue;
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    if (type == typeof(DateTime) && value is string)
                        value = DateTime.Parse((string)value);
                    else
                        value = Convert.ChangeType(value, type);
                    property.SetValue(model, value, null);
                }
                models.Add(model);
            }
            return models;
        }
    }
}
