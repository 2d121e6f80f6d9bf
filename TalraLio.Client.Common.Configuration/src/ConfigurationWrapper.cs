/*
 * Forwards each member to one System.Configuration.Configuration object, so that ConfigEditor can
 * be given a substitute IConfigurationWrapper. All reads and Save act on the instance held since
 * construction, and Save writes its in-memory changes to its file.
 */
namespace TalraLio.Client.Common.Configuration
{
    using System.Configuration;

    public class ConfigurationWrapper : IConfigurationWrapper
    {
        private readonly Configuration _configuration;

        public ConfigurationWrapper(Configuration configuration)
        {
            _configuration = configuration;
        }


        public AppSettingsSection AppSettings => _configuration.AppSettings;

        public string FilePath => _configuration.FilePath;

        public bool HasFile => _configuration.HasFile;

        public ConnectionStringsSection ConnectionStrings => _configuration.ConnectionStrings;

        public ConfigurationSection GetSection(string sectionName) => _configuration.GetSection(sectionName);


        public void Save()
        {
            _configuration.Save();
        }
    }
}
