using System.Configuration;

namespace TalraLio.Client.Common.Configuration
{
    /// <summary>
    ///     Wrapping interface for the static ConfigurationManager class + the Configuration class
    /// </summary>
    public interface IConfigurationWrapper
    {
        /// <summary>
        /// Same sections as Configuration, exposed so tests can supply their own implementation.
        /// </summary>
        AppSettingsSection AppSettings { get; }

        string FilePath { get; }

        bool HasFile { get; }

        ConnectionStringsSection ConnectionStrings { get; }

        ConfigurationSection GetSection(string sectionName);

        void Save();
    }
}
