/*
 * Reads typed values from the executable's appSettings, which are opened once at construction, and
 * falls back to the caller's default whenever a key is missing, empty or cannot be converted.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Logging
{
    [ExcludeFromCodeCoverage]
    internal class AppSettingsProvider : IAppSettingsProvider
    {
        private readonly Configuration _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        public T GetAppSetting<T>(string key, T defaultValue) where T : IConvertible
        {
            T value = defaultValue;
            try
            {
                var stringValue = _configuration.AppSettings.Settings[key]?.Value;
                if (!string.IsNullOrEmpty(stringValue))
                {
                    // For an int default, "25" yields 25, while "abc" throws and the catch returns
                    // the default unchanged.
                    value = (T)Convert.ChangeType(stringValue, typeof(T));
                }
            }
            catch
            {
                // Ignore all and return default value.
            }

            return value;
        }
    }
}
