// Shared test database. A test that goes through DbAccess (or any code reading the shipped database)
// calls TestDatabase.Prepare() first, e.g. in its constructor:
//   - the working directory becomes the test output folder, so the relative paths of the settings
//     (Resources/...) resolve as they do beside Shell.exe;
//   - once per run, the shipped Resources/Database/GasMonitor.db is copied to TestGasMonitor.db there,
//     the DbAccess default database of tests/App.config, so repository tests run over a copy.
// Tests run one at a time (below), since they share that one database.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestDatabase
    {
        public const string FileName = "TestGasMonitor.db";

        private static readonly object sync = new object();
        private static bool copied;

        public static void Prepare()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            Environment.CurrentDirectory = folder;
            lock (sync)
            {
                if (!copied)
                {
                    File.Copy(Path.Combine(folder, "Resources", "Database", "GasMonitor.db"), Path.Combine(folder, FileName), true);
                    copied = true;
                }
            }
        }
    }
}
