/*
 * Checks the portable module's Configuration singleton. It must list gas units, and name a
 * database file that exists under the current directory. Among the commands it describes must be
 * ASN, BNA, BUS and KDT.
 */
using System;
using System.IO;
using System.Linq;
using Module.Portable.Models;
using Xunit;

namespace Tests.Portable
{
    public class SettingsTests
    {
        [Fact]
        public void ConfigurationNamesTheDatabaseAndDescribesTheHostCommands()
        {
            var config = Configuration.Instance;

            Assert.NotEmpty(config.GasUnites);
            // The database path is appended to the current directory as it stands, with no
            // separator added.
            Assert.True(File.Exists(Environment.CurrentDirectory + config.PortableDBPath));
            // Each combo command's names get its Prefix in front before they are compared.
            var described = config.CommandSettings.ComboCommands.SelectMany(c => c.Commands.Select(a => c.Prefix + a.Name));
            // The four names must all appear among the described ones, and other names may appear
            // too.
            Assert.Subset(described.ToHashSet(), new[] { "ASN", "BNA", "BUS", "KDT" }.ToHashSet());
        }
    }
}
