using System.Configuration;
using System.Security;

namespace TalraLio.Client.Common.Configuration
{
    /// <summary>
    /// Editing surface over one config file; Set methods change memory only until Save.
    /// </summary>
    public interface IConfigEditor
    {
        string GetAppSetting(string settingName);

        T GetAppSetting<T>(string settingName, T defaultValue);

        object GetSection(string sectionName);

        IConfigurationWrapper ConfigurationObject { get; set; }

        /// <summary>
        /// Returns an empty string for a missing or empty setting, otherwise the decrypted value.
        /// </summary>
        string GetEncryptedAppSetting(string settingName);

        /// <summary>
        /// Encrypts settingValue and stores it in the config file
        /// </summary>
        /// <param name="settingName"></param>
        /// <param name="settingValue"></param>
        void SetEncryptedAppSetting(string settingName, string settingValue);

        /// <summary>
        /// Will remove and re-create a setting</summary>
        /// <param name="settingName"></param>
        /// <param name="settingValue"></param>
        void SetAppSetting(string settingName, string settingValue);

        /// <summary>
        /// Finally saves the configEditor, calling config.Save()
        /// </summary>
        void Save();

        /// <summary>
        /// Throws ArgumentNullException for a null or empty name; returns null when the name is not
        /// defined.
        /// </summary>
        ConnectionStringSettings GetConnectionStringSettings(string connectionStringName);
    }
}
