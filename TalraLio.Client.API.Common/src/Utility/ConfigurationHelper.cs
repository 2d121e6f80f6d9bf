/*
 * Reads two on/off app settings through an injected config editor, querying it again on every
 * property access with true passed as the fallback value.
 */
using System;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.Common.Utility
{
    public class ConfigurationHelper : IConfigurationHelper
    {
        private readonly IConfigEditor _configEditor;
        private const string ApiEnabledKey = "ApiEnabled";
        private const string CompatibilityCheckKey = "CompatibilityCheckEnabled";

        public ConfigurationHelper(IConfigEditor configEditor)
        {
            // Fails at construction on null, so both properties can use the editor without a
            // guard.
            _configEditor = configEditor ?? throw new ArgumentNullException(nameof(configEditor));
        }

        public bool IsApiEnabled => _configEditor.GetAppSetting(ApiEnabledKey, true);

        public bool IsCompatibilityCheckEnabled =>
            _configEditor.GetAppSetting(CompatibilityCheckKey, true);
    }
}
