/*
 * Tests the sensor module's Configuration and SensorLang. Every string and list property of the
 * configuration must be filled, and state ids must run 0, 1, 2 in list order. Each language file
 * must name every state the gather reports. A language switch must refill the existing SensorLang
 * instance.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Gather;
using Infrastructure;
using Module.Sensor.Models;
using Xunit;
using Configuration = Module.Sensor.Models.Configuration;

namespace Tests.Sensor
{
    public class SensorSettingsTests
    {
        public SensorSettingsTests()
        {
            TestDatabase.Prepare();
        }

        [Fact]
        public void SensorConfigurationHoldsEverySettingAndItsStatesInIdOrder()
        {
            var config = Configuration.Instance;

            // Reflection over the public properties reports, by name, any string that is null or
            // empty and any IList with no entries. Properties of other types are not checked.
            var missing = typeof(Configuration).GetProperties()
                .Where(p => p.PropertyType == typeof(string) && string.IsNullOrEmpty((string)p.GetValue(config, null))
                    || typeof(IList).IsAssignableFrom(p.PropertyType) && ((IList)p.GetValue(config, null)).Count == 0)
                .Select(p => p.Name);
            Assert.Empty(missing);
            // state ids double as indexes into the state list
            Assert.Equal(Enumerable.Range(0, config.StateConfigs.Count), config.StateConfigs.Select(s => s.StateId));
            // The state list must be long enough for SensorState.Abnormal to index it.
            Assert.True(config.StateConfigs.Count > SensorState.Abnormal);
            // Messages and alarms share one database file, and its path is relative to the current
            // directory.
            Assert.Equal(config.MessageDBPath, config.AlarmDBPath);
            Assert.True(File.Exists(Environment.CurrentDirectory + config.MessageDBPath));
        }

        [Theory]
        [InlineData("zh-Hans")]
        [InlineData("en")]
        public void SensorLangNamesEveryStateTheGatherReports(string code)
        {
            // The path uses backslashes and is resolved against the working directory.
            var lang = InfUtility.Deserialize<SensorLang>(string.Format(@"Resources\LanguageData\{0}\SensorLang.xml", code));

            // Ids come from both the configured states and Dictionaries.StateDictionary, and each
            // needs a SensorStateNames entry with that key.
            var ids = Configuration.Instance.StateConfigs.Select(s => s.StateId).Concat(Dictionaries.StateDictionary.Keys);
            Assert.DoesNotContain(ids, id => lang.SensorStateNames.All(n => n.Key != id));
            // The print period keys must be exactly 1, 2 and 3, in that order.
            Assert.Equal(new[] { 1, 2, 3 }, lang.PrintPeriodTypes.Select(p => p.Key));
        }

        [Fact]
        public void LanguageChangeRefillsTheSensorTextsThatViewsHold()
        {
            var lang = SensorLang.Instance;
            string start = InfMediator.Instance.Config.CurrentLanguageCode;
            // Switching to whichever language is not current makes the change real whatever the
            // starting state.
            string other = start == "en" ? "zh-Hans" : "en";
            var expected = InfUtility.Deserialize<SensorLang>(string.Format(@"Resources\LanguageData\{0}\SensorLang.xml", other));
            try
            {
                InfMediator.Instance.LanguageChange(other);

                // The same instance is refilled in place, so views that hold it see the new texts.
                Assert.Same(lang, SensorLang.Instance);
                Assert.Equal(expected.AreaNameLabel, lang.AreaNameLabel);
                Assert.Equal(expected.SensorStateNames.Select(n => n.Value), lang.SensorStateNames.Select(n => n.Value));
            }
            finally
            {
                // Restores the starting language even when an assertion fails.
                InfMediator.Instance.LanguageChange(start);
            }
        }
    }
}
