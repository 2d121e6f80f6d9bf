/*
 * Reads appSettings values from a .NET configuration file: the running executable's own by
 * default, or a Configuration passed in. A missing key yields an empty string, not null, so
 * numeric parsing of it simply fails.
 */
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Diagnostics
{
    [ExcludeFromCodeCoverage]
    internal class LogFileListenerConfigProvider : ILogFileListenerConfigProvider
    {
        private readonly Configuration _configuraion;

        internal LogFileListenerConfigProvider()
        {
            _configuraion = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }

        internal LogFileListenerConfigProvider(Configuration configuraion)
        {
            _configuraion = configuraion;
        }

        public string GetAppSetting(string settingName)
        {
            var returnValue = string.Empty;
            var value = _configuraion.AppSettings.Settings[settingName];

            if (value != null)
                returnValue = value.Value;

            return returnValue;
        }
    }
}
