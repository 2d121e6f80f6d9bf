/*
 * Reads a single boolean control-device setting from XML stored in the device settings. The public
 * method asks the private lookup for the raw value; the lookup fetches the current control device
 * settings, parses the entry under ControlDeviceSpecificInfo as configuration XML and takes the
 * value of the first control whose type equals the key. When the entry, the parsed controls or a
 * matching control is missing, the lookup yields null and the caller's default is returned.
 */
using TalraLio.Client.API;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Common.Devices.Configuration;
using TalraLio.Devices.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalraLio.Client.Audio.Helpers
{
    /// <summary>
    /// Class for helpers method for device settings configuration.
    /// </summary>
    public class DeviceSettingsHelper : IDeviceSettingsHelper
    {
        /// <summary>
        /// Dictionary key whose value holds the control device configuration as an XML string.
        /// </summary>
        private const string ControlDeviceSpecificInfoKey = "ControlDeviceSpecificInfo";

        private readonly IDevicesProvider _devicesProvider;
        private readonly IConfigurationXmlProcessor _configurationXmlProcessor;
        private readonly ILoggerService _loggerService;

        public DeviceSettingsHelper(IDevicesProvider devicesProvider, IConfigurationXmlProcessor configurationXmlProcessor, ILoggerService loggerService)
        {
            _devicesProvider = devicesProvider;
            _configurationXmlProcessor = configurationXmlProcessor;
            _loggerService = loggerService;
        }

        /// <summary>
        /// Gets a boolean controller device configuration value.
        /// Converts from an integer value in the XML configuration which can have the value of 0 or 1.
        /// </summary>
        /// <param name="key">The name of the property</param>
        /// <param name="defaultValue">The value returned when no setting is found</param>
        public bool GetDeviceSpecificPropertyValue(string key, bool defaultValue)
        {
            object result = GetDeviceSpecificPropertyValue(key);

            if (result != null)
            {
                // Only a value whose text form is exactly "1" gives true; "0", "true" or any other
                // text gives false rather than the default.
                return result.ToString() == "1";
            }

            return defaultValue;
        }

        private object GetDeviceSpecificPropertyValue(string key)
        {
            object propertyValue = null;

            // Settings are retrieved afresh on every call; nothing is cached between lookups.
            IDictionary<string, object> deviceSettings = _devicesProvider.DeviceSettingsService.RetrieveSettings().ControlDeviceSettings;

            if (deviceSettings.ContainsKey(ControlDeviceSpecificInfoKey))
            {
                string specificSettingsAsString = deviceSettings[ControlDeviceSpecificInfoKey] as string;

                using (TextReader reader = new StringReader(specificSettingsAsString))
                {
                    var config = _configurationXmlProcessor.GetConfigObject(reader);

                    if (config?.controls != null)
                    {
                        // FirstOrDefault means that when several controls share the key, only the
                        // first one counts.
                        var deviceSettingValue = config?.controls?.FirstOrDefault(x => x.controlType == key);

                        if (deviceSettingValue != null)
                        {
                            propertyValue = deviceSettingValue.value;
                        }
                    }
                    else
                    {
                        // Only a config without controls is logged; a missing key or no matching
                        // control returns null silently.
                        _loggerService.Warn($"Control Device settings were not found. XML : {specificSettingsAsString}"); 
                    }
                }
            }

            return propertyValue;
        }
    }
}
