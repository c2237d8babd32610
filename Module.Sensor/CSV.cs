using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Infrastructure;

namespace Module.Sensor
{
    /// <summary>
    /// 列表导出为CSV文件
    /// </summary>
    public static class CSV
    {
        /// <summary>
        /// Writes one line per item with the values of the mapped properties (Key) in map order,
        /// after a line of the column titles (Value) when withHeader is set. Maps that name no
        /// property of T are skipped.
        /// </summary>
        public static void ToFile<T>(IEnumerable<T> items, IEnumerable<Mapper<string, string>> maps, string path, bool withHeader)
        {
            var columns = maps.Select(m => new { m.Value, Property = typeof(T).GetProperty(m.Key) }).Where(c => c.Property != null).ToList();
            using (var writer = new StreamWriter(path, false, Encoding.Default))
            {
                if (withHeader)
                {
                    writer.WriteLine(string.Join(",", columns.Select(c => c.Value)));
                }
                foreach (var item in items.ToList())
                {
                    writer.WriteLine(string.Join(",", columns.Select(c => c.Property.GetValue(item, null))));
                }
            }
        }
    }
}
