/*
 * Translates setting names between the layout's control names and the configuration's keys in both
 * directions, converting values on the way. The two toggles are booleans in the layout and 0 or 1
 * in the configuration, and the EOL selection becomes an integer in the configuration. The two
 * dictionaries are mirror images and must be changed together when a key is added.
 */
using System;
using System.Collections.Generic;
using TalraLio.Common.Devices;
using TalraLio.Common.Devices.Configuration;

namespace TalraLio.Devices.PhilipsSpeechMike.Configuration
{
    public class PhillipsKeyMapper : KeyMapperBase
    {
        /// <summary>
        /// These initialisers use constants declared further down; consts are compile-time values,
        /// so the declaration order does not matter.
        /// </summary>
        private readonly IDictionary<string, string> _layoutConfigurationMappings = new Dictionary<string, string>
                                                                                        {
                                                                                            {LayoutEOLSelection, ConfigurationEOL},
                                                                                            {LayoutNewOnSend, ConfigurationNewOnSend},
                                                                                            {LayoutNewFromDevice, ConfigurationNewFromDevice},
                                                                                        };

        private readonly IDictionary<string, string> _configurationLayoutMappings = new Dictionary<string, string>
                                                                                        {
                                                                                            {ConfigurationEOL, LayoutEOLSelection},
                                                                                            {ConfigurationNewOnSend, LayoutNewOnSend},
                                                                                            {ConfigurationNewFromDevice, LayoutNewFromDevice},
                                                                                        };

        private const string ConfigurationEOL = "SM_EOL";
        private const string ConfigurationNewOnSend = "NewOnSend";
        private const string ConfigurationNewFromDevice = "NewFromDevice";
        private const string LayoutEOLSelection = "eolSelection";
        private const string LayoutNewOnSend = "newDictSendToggle";
        private const string LayoutNewFromDevice = "newDictDeviceToggle";

        #region Overrides of KeyMapperBase

        protected override IDictionary<string, string> ConfigurationLayoutMappings
        {
            get { return _configurationLayoutMappings; }
        }

        protected override IDictionary<string, string> LayoutConfigurationMappings
        {
            get { return _layoutConfigurationMappings; }
        }

        /// <summary>
        /// Keys here are configuration keys. For the toggles, "True" becomes 1, "false" 0, and
        /// unparseable text such as "yes" fails TryParse and becomes 0. For SM_EOL, "2" becomes 2
        /// and unparseable text 0. A null value throws at ToString.
        /// </summary>
        protected override object ToConfigurationValue(string key, object value)
        {
            if (key == ConfigurationNewOnSend || key == ConfigurationNewFromDevice)
            {
                bool boolValue;
                bool.TryParse(value.ToString(), out boolValue);
                return Convert.ToInt32(boolValue); 
            }
            if (key == ConfigurationEOL)
            {
                int intValue;
                int.TryParse(value.ToString(), out intValue);
                return intValue;
            }
            return value;
        }

        /// <summary>
        /// Keys here are layout keys, so only the two toggles convert: "1" gives true, "0" false,
        /// any other nonzero number such as "5" true, and unparseable text false. The EOL selection
        /// passes through unchanged.
        /// </summary>
        protected override object ToLayoutValue(string key, object value)
        {
            if (key == LayoutNewOnSend || key == LayoutNewFromDevice)
            {
                int intValue;
                int.TryParse(value.ToString(), out intValue);
                return Convert.ToBoolean(intValue);
                
            }
            return value;
        }

        #endregion
    }
}
