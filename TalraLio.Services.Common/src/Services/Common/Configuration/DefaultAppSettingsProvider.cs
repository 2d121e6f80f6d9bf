/*
 * Reads appSettings values and configuration sections through IConfigurationWrapper. The public
 * constructor uses the executable's configuration, and the internal one accepts any wrapper. The
 * generic GetAppSetting builds on the string lookup and converts its result.
 */
using System;
using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
    public class DefaultAppSettingsProvider : IAppSettingsProvider
    {
        private readonly IConfigurationWrapper _configuration;

        public DefaultAppSettingsProvider()
            : this(new ConfigurationWrapper())
        {
        }

        internal DefaultAppSettingsProvider(IConfigurationWrapper configurationWrapper)
        {
            _configuration = configurationWrapper;
        }

        public string GetAppSetting(string settingName)
        {
            // A missing key yields an empty string rather than null.
            var appSetting = string.Empty;

            var config = _configuration.AppSettings.Settings[settingName];
            if (config != null)
            {
                appSetting = config.Value;
            }

            return appSetting;
        }

        public T GetAppSetting<T>(string settingName, T defaultValue) where T : IConvertible
        {
            var setting = defaultValue;

            try
            {
                var appSetting = GetAppSetting(settingName);

                // Empty values, including those from missing keys, keep the default without
                // attempting conversion.
                if (!string.IsNullOrEmpty(appSetting))
                {
                    // A failed conversion, such as "abc" read as int, is swallowed below, and the
                    // caller gets the default.
                    setting = (T)Convert.ChangeType(appSetting, typeof(T));
                }
            }
            catch
            {
                // Hide errors and return default value
            }

            return setting;
        }

        public T GetSection<T>(string sectionName) where T : class
        {
            // The as cast yields null when the section cannot be treated as T.
            return _configuration.GetSection(sectionName) as T;
        }
    }
}
