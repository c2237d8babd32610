/*
 * Static helpers used across the app: writing log rows through InfMediator's repository and
 * exception text into daily files, round-tripping objects as XML, and working over public
 * properties by reflection. WriteLog and WriteExpLog are independent; the first goes to the
 * repository on a pool thread, the second writes files at once on the calling thread. Serialize
 * and Deserialize<T> pair through XmlSerializer, so the type given to Deserialize has to match the
 * runtime type that was written. SetProperties, GetPropertyValues and PropertiesEqual each walk
 * public properties by reflection and share no state.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using Infrastructure.Models;
using System.Threading.Tasks;
using Infrastructure.Helpers;

namespace Infrastructure
{
    public static class InfUtility
    {
        /// <summary>
        /// Returns at once; the insert runs on a pool thread, so a failed insert is never seen by
        /// the caller and the log row may land after later work unless the returned task is waited.
        /// </summary>
        public static Task WriteLog(string message, bool result)
        {
            return Task.Factory.StartNew(() =>
            {
                // Message and result are captured at call time, but EmployeeId and DateTime.Now
                // are read only when the task runs, so the row holds the user and time of that
                // later moment.
                InfMediator.Instance.Repository.InsertLog(new Log() 
                {
                    Content = message,
                    OperateTime = DateTime.Now,
                    UserId = InfMediator.Instance.EmployeeId,
                    OperateResult = result ? 1 : 0,
                });
            });
        }

        public static void WriteExpLog(Exception exp)
        {
            // The folder is relative to the current working directory, and creating it sits before
            // the try, so an error here reaches the caller while write errors below are swallowed.
            if (!Directory.Exists("Log"))
                Directory.CreateDirectory("Log");
            try
            {
                // One file per local calendar day: the yyyy-MM-dd date followed by ExpLog.txt, so
                // every exception logged on the same day appends to the same file.
                string path = "Log\\" + DateTime.Now.ToString("yyyy-MM-dd") + "ExpLog.txt";
                // Each AppendAllText opens, writes and closes the file on its own, and the first
                // one creates the file if it is missing.
                File.AppendAllText(path, "\r\n===========================================");
                File.AppendAllText(path, exp.Message);
                File.AppendAllText(path, exp.StackTrace);
                File.AppendAllText(path, "\r\n===========================================");
            }
            catch
            { }
        }

        public static void WriteDataProviders(string path)
        {
            // GetFactoryClasses returns a table of the registered ADO.NET provider factories, and
            // WriteXml writes that table to path.
            DataTable dt = DbProviderFactories.GetFactoryClasses();
            dt.WriteXml(path);
        }

        public static void Serialize(object source, string path)
        {
            // The serializer is built from the runtime type, so source must not be null, and a
            // derived object is written in its own type's shape.
            XmlSerializer serializer = new XmlSerializer(source.GetType());
            // Create truncates the old file, so a shorter document leaves no trailing bytes from
            // the previous one.
            using (Stream file = File.Create(path))
            {
                serializer.Serialize(file, source);
            }
        }

        public static T Deserialize<T>(string path)
        {
            // Existence is checked on the path resolved against the current directory; when it is
            // missing, FileNotFoundException carries the path exactly as it was passed in.
            string fullPath = Path.GetFullPath(path);
            if (File.Exists(fullPath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (Stream file = File.OpenRead(path))
                {
                    return (T)serializer.Deserialize(file);
                }
            }
            else
            {
                throw new FileNotFoundException(path);
            }
        }

        /// <summary>
        /// For each public property on source, looks up a writable property of the same name
        /// (case-sensitive) on target and copies the value, skipping nulls. Example: source
        /// {Name="A", Note=null} onto target {Name="B", Note="x"} leaves target as {Name="A",
        /// Note="x"}. If a value's type does not fit the target property, SetValue throws.
        /// </summary>
        public static void SetProperties(this object source, object target)
        {
            var sourceType = source.GetType();
            var targetType = target.GetType();
            foreach (var property in sourceType.GetProperties())
            {
                var targetProperty = targetType.GetProperty(property.Name);
                if (targetProperty != null && targetProperty.CanWrite)
                {
                    var value = property.GetValue(source, null);
                    if (value != null)
                    {
                        targetProperty.SetValue(target, value, null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs lazily as an iterator, so nothing here, not even obj.GetType(), happens until
        /// enumeration starts. A property is skipped only when its name exactly equals an entry in
        /// exceptions, compared ordinally and case-sensitively.
        /// </summary>
        public static IEnumerable<object> GetPropertyValues(object obj, params string[] exceptions)
        {
            var type = obj.GetType();
            foreach (var property in type.GetProperties())
            {
                if (exceptions.Any(e => property.Name.Equals(e)))
                    continue;
                yield return property.GetValue(obj, null);
            }
        }

        public static bool PropertiesEqual<T>(T a, T b)
        {
            // Uses the properties declared on T rather than the runtime type, so properties that
            // exist only on a derived class are not compared.
            var type = typeof(T);
            foreach (var property in type.GetProperties())
            {
                var v1 = property.GetValue(a, null);
                var v2 = property.GetValue(b, null);
                // Object.Equals treats two nulls as equal and falls back to reference equality for
                // types that do not override Equals; the first mismatch returns false at once.
                if(!Object.Equals(v1, v2))
                    return false;
            }
            return true;
        }
    }
}
