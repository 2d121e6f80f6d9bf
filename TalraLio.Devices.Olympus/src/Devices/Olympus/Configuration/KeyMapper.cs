/*
 * Translates configuration setting names and values into the names and values the layout uses, and
 * back again. It covers the end-of-line selection and the NewOnSend and NewFromDevice flags.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Devices.Olympus.Configuration
{
    class KeyMapper : TalraLio.Common.Devices.Configuration.KeyMapperBase
    {
        const string ConfigurationEOL = "SM_EOL";
        const string ConfigurationNewOnSend = "NewOnSend";
        const string ConfigurationNewFromDevice = "NewFromDevice";
        const string LayoutEOLSelection = "eolSelection";
        const string LayoutNewOnSend = "newDictSendToggle";
        const string LayoutNewFromDevice = "newDictDeviceToggle";

        /// <summary>
        /// The two tables are inverses of each other, key for value.
        /// </summary>
        protected override IDictionary<string, string> ConfigurationLayoutMappings { get; } = new Dictionary<string, string>()
        {
            { ConfigurationEOL, LayoutEOLSelection },
            { ConfigurationNewOnSend, LayoutNewOnSend },
            { ConfigurationNewFromDevice, LayoutNewFromDevice }
        };

        protected override IDictionary<string, string> LayoutConfigurationMappings { get; } = new Dictionary<string, string>()
        {
            { LayoutEOLSelection, ConfigurationEOL },
            { LayoutNewOnSend, ConfigurationNewOnSend },
            { LayoutNewFromDevice, ConfigurationNewFromDevice }
        };

        protected override object ToConfigurationValue(string key, object value)
        {
            // Flags become 0 or 1: "True" gives 1, while "False" or text that is not a boolean
            // gives 0, because TryParse leaves the result false.
            if (key == ConfigurationNewOnSend || key == ConfigurationNewFromDevice)
            {
                bool returnValue;
                bool.TryParse(value.ToString(), out returnValue);
                return Convert.ToInt32(returnValue);
            }
            else if (key == ConfigurationEOL)
            {
                // An end-of-line value that does not parse as an integer becomes 0.
                int returnValue;
                int.TryParse(value.ToString(), out returnValue);
                return returnValue;
            }

            return value;
        }

        protected override object ToLayoutValue(string key, object value)
        {
            // Flag values are parsed as integers and any nonzero number becomes true, so "1" gives
            // true while "0" or non-numeric text gives false; the end-of-line selection passes
            // through unchanged.
            if (key == LayoutNewOnSend || key == LayoutNewFromDevice)
            {
                int returnValue;
                int.TryParse(value.ToString(), out returnValue);
                return Convert.ToBoolean(returnValue);
            }

            return value;
        }
    }
}
