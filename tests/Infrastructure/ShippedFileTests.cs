/*
 * Opens each XML resource listed in Files with XmlSerializer and checks it against the class the
 * program reads it into. The first test fails on any element or attribute the class has no member
 * for. The second test covers only the language classes and fails on any public property that is
 * left null, empty, nameless or an empty collection. The paths are relative, so they resolve
 * against the working directory of the test run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Infrastructure.Models;
using Xunit;

namespace Tests.Infrastructure
{
    public class ShippedFileTests
    {
        public ShippedFileTests()
        {
            TestDatabase.Prepare();
        }

        /// <summary>
        /// Every XML file shipped under Resources, with the class the program reads it into.
        /// </summary>
        public static readonly List<Tuple<string, Type>> Files = new List<Tuple<string, Type>>
        {
            Tuple.Create(@"Resources\Config\InfrastructureConfiguration.xml", typeof(Configuration)),
            Tuple.Create(@"Resources\LanguageData\zh-Hans\InfLang.xml", typeof(InfLang)),
            Tuple.Create(@"Resources\LanguageData\en\InfLang.xml", typeof(InfLang)),
            Tuple.Create(@"Resources\Config\SensorConfiguration.xml", typeof(Module.Sensor.Models.Configuration)),
            Tuple.Create(@"Resources\LanguageData\zh-Hans\SensorLang.xml", typeof(Module.Sensor.Models.SensorLang)),
            Tuple.Create(@"Resources\LanguageData\en\SensorLang.xml", typeof(Module.Sensor.Models.SensorLang)),
            Tuple.Create(@"Resources\Config\PortableConfiguration.xml", typeof(Module.Portable.Models.Configuration)),
            Tuple.Create(@"Resources\LanguageData\zh-Hans\PortableLang.xml", typeof(Module.Portable.Models.PortableLang)),
            Tuple.Create(@"Resources\LanguageData\en\PortableLang.xml", typeof(Module.Portable.Models.PortableLang)),
            Tuple.Create(@"Resources\Config\PeopleConfiguration.xml", typeof(Module.People.Models.Configuration)),
            Tuple.Create(@"Resources\LanguageData\zh-Hans\PeopleLang.xml", typeof(Module.People.Models.PeopleLang)),
            Tuple.Create(@"Resources\LanguageData\en\PeopleLang.xml", typeof(Module.People.Models.PeopleLang)),
            Tuple.Create(@"Resources\Config\ShellConfiguration.xml", typeof(global::Shell.Models.Configuration)),
            Tuple.Create(@"Resources\LanguageData\zh-Hans\ShellLang.xml", typeof(global::Shell.Models.ShellLang)),
            Tuple.Create(@"Resources\LanguageData\en\ShellLang.xml", typeof(global::Shell.Models.ShellLang)),
            Tuple.Create(@"Resources\Config\CameraConfiguration.xml", typeof(Module.Camera.Models.Configuration)),
            Tuple.Create(@"Resources\LanguageData\zh-Hans\CameraLang.xml", typeof(Module.Camera.Models.CameraLang)),
            Tuple.Create(@"Resources\LanguageData\en\CameraLang.xml", typeof(Module.Camera.Models.CameraLang)),
        };

        [Fact]
        public void EveryShippedXmlFileDeserializesIntoItsClassWithNoUnknownNames()
        {
            foreach (var file in Files)
            {
                var unknown = new List<string>();
                // Each file gets its own serializer, because the target type differs per file and
                // the handlers collect into that file's own list.
                var serializer = new XmlSerializer(file.Item2);
                // XmlSerializer skips nodes it cannot map and only raises these events. Collecting
                // the names turns a misspelled or stale tag into a failure instead of a silently
                // missing value.
                serializer.UnknownElement += (s, e) => unknown.Add(e.Element.Name);
                serializer.UnknownAttribute += (s, e) => unknown.Add(e.Attr.Name);
                object result;
                using (var stream = File.OpenRead(file.Item1))
                {
                    result = serializer.Deserialize(stream);
                }
                Assert.NotNull(result);
                // The failure message names the file and every unknown element or attribute, so
                // one run shows all of them.
                Assert.True(unknown.Count == 0, file.Item1 + ": " + string.Join(", ", unknown));
            }
        }

        /// <summary>
        /// Every language file fills each text the program shows: strings, button and icon names,
        /// and lists.
        /// </summary>
        [Fact]
        public void EveryLanguageFileHoldsEveryText()
        {
            // The filter is on the type name, so InfLang and each module's *Lang class are
            // checked, and the configuration classes are skipped.
            foreach (var file in Files.Where(f => f.Item2.Name.EndsWith("Lang")))
            {
                object lang;
                using (var stream = File.OpenRead(file.Item1))
                {
                    lang = new XmlSerializer(file.Item2).Deserialize(stream);
                }
                // A property counts as missing if it is null, a string equal to "", a
                // FunctionModel or IconControlModel with an empty Name, or a collection with no
                // items. Value-type properties are never null and always pass, and a string of
                // spaces also passes.
                var missing = file.Item2.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetValue(lang, null) == null
                        || p.PropertyType == typeof(string) && (string)p.GetValue(lang, null) == ""
                        || p.PropertyType == typeof(FunctionModel) && string.IsNullOrEmpty(((FunctionModel)p.GetValue(lang, null)).Name)
                        || p.PropertyType == typeof(IconControlModel) && string.IsNullOrEmpty(((IconControlModel)p.GetValue(lang, null)).Name)
                        || p.GetValue(lang, null) is System.Collections.ICollection && ((System.Collections.ICollection)p.GetValue(lang, null)).Count == 0)
                    .Select(p => p.Name);
                Assert.True(!missing.Any(), file.Item1 + ": " + string.Join(", ", missing));
            }
        }
    }
}
