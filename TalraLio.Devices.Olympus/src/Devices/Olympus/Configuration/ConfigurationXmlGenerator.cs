/*
 * Converts between a key/value dictionary and the device-specific configuration XML, using an
 * injected processor to serialise and parse the config object. Only the NewOnSend and
 * NewFromDevice keys are written from the values. Other controls already present in the existing
 * XML are carried over unchanged.
 */
using TalraLio.Common.Devices.Configuration;
using System.IO;
using System.Collections.Generic;

namespace TalraLio.Devices.Olympus.Configuration
{
    internal class ConfigurationXmlGenerator : IConfigurationXmlGenerator
    {
        private readonly IConfigurationXmlProcessor _xmlProcessor;

        public ConfigurationXmlGenerator()
            : this(new ConfigurationXmlProcessor())
        {
        }

        internal ConfigurationXmlGenerator(IConfigurationXmlProcessor processor)
        {
            _xmlProcessor = processor;
        }

        public string GetXmlFromValues(IDictionary<string, object> values, string currentXml)
        {
            var configControls = new List<configControl>();
            // Controls from values go in first, so when merging they take precedence over the same
            // control type in currentXml. Values NewOnSend=True with current XML holding
            // NewOnSend=False and X=1 give NewOnSend=True and X=1.
            AddConfigControl("NewOnSend", values, configControls);
            AddConfigControl("NewFromDevice", values, configControls);

            // Empty currentXml skips the merge, so the result holds only the controls found in
            // values.
            if(currentXml.Length > 0)
            {
                AddMissingFields(currentXml, configControls);
            }

            var config = new config { controls = configControls.ToArray() };
            return _xmlProcessor.GetConfigXml(config);
        }

        public List<KeyValuePair<string, object>> GetValuesFromXml(string xml)
        {
            var values = new List<KeyValuePair<string, object>>();
            // Empty XML, or XML the processor turns into null, yields an empty list; otherwise
            // each control becomes one pair of its control type and its string value.
            if (xml.Length > 0)
            {
                using (var reader = new StringReader(xml))
                {
                    var config = _xmlProcessor.GetConfigObject(reader);
                    if (null != config)
                    {
                        foreach (var configControl in config.controls)
                        {
                            values.Add(new KeyValuePair<string, object>(configControl.controlType, configControl.value));
                        }
                    }
                }
            }

            return values;
        }

        public bool IsControlSpecificInfoKey(string key)
        {
            return (key == "NewOnSend" || key == "NewFromDevice");
        }

        private void AddMissingFields(string currentXml, List<configControl> configControls)
        {
            using(var reader = new StringReader(currentXml))
            {
                var config = _xmlProcessor.GetConfigObject(reader);
                if (null != config)
                {
                    foreach (var configControl in config.controls)
                    {
                        // Only types absent from the list are added, so entries built from values
                        // keep priority.
                        if (!configControls.Exists(x => x.controlType == configControl.controlType))
                        {
                            configControls.Add(configControl);
                        }
                    }
                }
            }
        }

        private static void AddConfigControl(string key, IDictionary<string, object> values,
            List<configControl> configControls)
        {
            // Missing keys are skipped. The value is stored as its ToString text, so a boolean
            // true becomes "True".
            if (values.ContainsKey(key))
            {
                var configControl = new configControl
                {
                    controlType = key, value = values[key].ToString()
                };
                configControls.Add(configControl);
            }
        }
    }
}
