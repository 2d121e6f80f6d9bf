/*
 * Reads and writes a .NET executable configuration file's appSettings, connection strings and
 * sections through an IConfigurationWrapper, with some values stored encrypted by an IDataEncrypt.
 * The parameterless and path constructors both open the running executable's config first. The
 * path constructor then replaces ConfigurationObject with a mapped file when the path differs.
 * Setters change only the in-memory configuration, and nothing reaches disk until Save is called.
 * Encrypted setters store the encrypted text through SetAppSetting, and GetEncryptedAppSetting
 * reverses it through Protector.
 */
namespace TalraLio.Client.Common.Configuration
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Security;

    public class ConfigEditor : IConfigEditor
    {
        /// <summary>
        /// Used by the string overload of SetEncryptedAppSetting and by GetEncryptedAppSetting; the
        /// chained constructors supply a new DataProtector unless one is injected.
        /// </summary>
        protected IDataEncrypt Protector;

        /// <summary>
        /// Opens the running executable's configuration that applies to all users, not a per-user
        /// file.
        /// </summary>
        public ConfigEditor()
            : this(new ConfigurationWrapper(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)))
        {
        }

        public ConfigEditor(IConfigurationWrapper configuration)
            : this(configuration, new DataProtector())
        {
        }

        /// <summary>
        /// Constructor for dependecy injection version
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="dataProtector"></param>
        public ConfigEditor(IConfigurationWrapper configuration, IDataEncrypt dataProtector)
        {
            Protector = dataProtector;
            ConfigurationObject = configuration;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the executable's config is always opened
        /// before the requested path is checked.
        /// </summary>
        public ConfigEditor(string configFilePath)
            : this()
        {
            try
            {
                // A missing file is reported through the catch below, so callers get the same
                // wrapped message whether the path is absent or the file fails to load.
                if (!File.Exists(configFilePath))
                {
                    throw new Exception("Config file path is invalid");
                }

                // Only re-create the config if it's been changed
                if (!ConfigurationObject.HasFile ||
                    string.Compare(ConfigurationObject.FilePath, configFilePath, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    // Reached when the executable's config has no file on disk, or its path
                    // differs from configFilePath; the comparison ignores case, so C:\App\a.config
                    // and c:\app\A.CONFIG count as the same. The mapped file replaces the wrapper
                    // built by the chained constructor.
                    var config =
                        ConfigurationManager.OpenMappedExeConfiguration(
                            new ExeConfigurationFileMap
                            {
                                ExeConfigFilename = configFilePath
                            }, ConfigurationUserLevel.None);

                    ConfigurationObject = new ConfigurationWrapper(config);
                }

            }
            catch (Exception e)
            {
                // Wraps every failure, including the invalid-path exception above, and keeps the
                // original as InnerException.
                throw new Exception($"Configuration file {configFilePath} missing or corrupted : {e.Message}", e);
            }
        }

        /// <summary>
        /// Returns string.Empty when no element has the key, so callers test for empty rather than
        /// for a missing key.
        /// </summary>
        public string GetAppSetting(string settingName)
        {
            string returnVal = string.Empty;

            KeyValueConfigurationElement element = ConfigurationObject.AppSettings.Settings[settingName];
            if (element != null)
            {
                returnVal = element.Value;
            }

            return returnVal;
        }

        /// <summary>
        /// Converts the raw text with Convert.ChangeType, which uses the current culture. An absent
        /// or empty value, or any conversion failure, yields defaultValue: with T as int, "42"
        /// gives 42 and "abc" gives defaultValue.
        /// </summary>
        public T GetAppSetting<T>(string settingName, T defaultValue)
        {
            var returnVal = defaultValue;
            try
            {
                var val = GetAppSetting(settingName);
                if (!String.IsNullOrEmpty(val))
                {
                    returnVal = (T)Convert.ChangeType(val, typeof(T));
                }
            }
            catch
            {
                // ignored
            }
            return returnVal;
        }

        public string GetEncryptedAppSetting(string settingName)
        {
            // An absent or empty setting is returned as string.Empty without calling Protector;
            // otherwise any decryption exception propagates to the caller.
            var encrypted = GetAppSetting(settingName);
            return encrypted == string.Empty ? encrypted : Protector.Decrypt(encrypted);
        }

        public void SetAppSetting(string settingName, string settingValue)
        {
            // Removing first matters because Add on an existing key appends the new value to the
            // old one with a comma instead of replacing it.
            ConfigurationObject.AppSettings.Settings.Remove(settingName);
            ConfigurationObject.AppSettings.Settings.Add(settingName, settingValue);
        }

        public void Save()
        {
            // Writes pending in-memory changes to the file; does nothing when ConfigurationObject
            // is null.
            ConfigurationObject?.Save();
        }

        public void SetEncryptedAppSetting(string settingName, SecureString settingValue)
        {
            // Non-empty text is encrypted by SecureStringHelper, which frees its unmanaged copy
            // after reading it and uses its own DataProtector with the default entropy rather than
            // Protector. Empty input stores an empty value.
            if (settingValue.Length > 0)
            {
                // convert the securestring to managed string and encrypt
                var str = SecureStringHelper.SecureStringToString(settingValue, true);
                SetAppSetting(settingName, str);
            }
            else
            {
                SetAppSetting(settingName, string.Empty);
            }
        }

        public object GetSection(string sectionName)
        {
            return ConfigurationObject.GetSection(sectionName);
        }

        public ConnectionStringSettings GetConnectionStringSettings(string connectionStringName)
        {
            if (string.IsNullOrEmpty(connectionStringName))
            {
                throw new ArgumentNullException(nameof(connectionStringName));
            }

            // An unknown name returns null from the collection indexer rather than throwing.
            return ConfigurationObject.ConnectionStrings.ConnectionStrings[connectionStringName];
        }

        /// <summary>
        /// Replaced by the path constructor and settable by callers; every read, write and Save
        /// uses whichever wrapper it holds at that moment.
        /// </summary>
        public IConfigurationWrapper ConfigurationObject { get; set; }

        public void SetEncryptedAppSetting(string settingName, string settingValue)
        {
            // Null or empty input is stored as string.Empty without encryption, which
            // GetEncryptedAppSetting then returns as-is without decrypting.
            if (string.IsNullOrEmpty(settingValue))
            {
                SetAppSetting(settingName, string.Empty);
            }
            else
            {
                SetAppSetting(settingName, Protector.Encrypt(settingValue));
            }
        }
    }
}
