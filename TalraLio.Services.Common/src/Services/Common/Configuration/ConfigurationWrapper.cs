/*
 * Opens the executable's own configuration once at construction and exposes its appSettings and
 * named sections through IConfigurationWrapper.
 */
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Services.Common.Configuration
{
    [ExcludeFromCodeCoverage]
    internal class ConfigurationWrapper : IConfigurationWrapper
    {
        private readonly System.Configuration.Configuration _configuration;

        public ConfigurationWrapper()
        {
            // ConfigurationUserLevel.None opens the application-wide configuration rather than
            // per-user files.
            _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }

        public AppSettingsSection AppSettings
        {
            get
            {
                return _configuration.AppSettings;
            }
        }

        public object GetSection(string sectionName)
        {
            return _configuration.GetSection(sectionName);
        }
    }
}
