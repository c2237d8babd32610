// Stand-in for Enterprise Library 5 (Common and Data configuration): the container hands out the default
// database that the running program's config file names, over an ADO.NET provider factory:
//   <section name="dataConfiguration" type="Microsoft.Practices.EnterpriseLibrary.Data.Configuration.DatabaseSettings, EnterpriseLibrary" />
//   <dataConfiguration defaultDatabase="NAME" />, <connectionStrings><add name="NAME" connectionString=".." providerName=".." />
//   and the provider registered under <system.data><DbProviderFactories>.
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    /// <summary>
    /// The dataConfiguration section: the name of the default connection string.
    /// </summary>
    public class DatabaseSettings : ConfigurationSection
    {
        [ConfigurationProperty("defaultDatabase", IsRequired = true)]
        public string DefaultDatabase
        {
            get { return (string)this["defaultDatabase"]; }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class EnterpriseLibraryContainer
    {
        private static readonly EnterpriseLibraryContainer current = new EnterpriseLibraryContainer();

        public static EnterpriseLibraryContainer Current
        {
            get { return current; }
        }

        /// <summary>
        /// Gives the default Database; the configuration is read on each call.
        /// </summary>
        public T GetInstance<T>() where T : Database
        {
            var settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
            if (settings == null)
            {
                throw new ConfigurationErrorsException("The configuration file has no dataConfiguration section.");
            }
            var connection = ConfigurationManager.ConnectionStrings[settings.DefaultDatabase];
            if (connection == null)
            {
                throw new ConfigurationErrorsException("No connection string named " + settings.DefaultDatabase + ".");
            }
            return (T)new Database(connection.ConnectionString, DbProviderFactories.GetFactory(connection.ProviderName));
        }
    }
}
