/*
 * Converts between a dictionary of settings and configuration XML for the NewOnSend and
 * NewFromDevice controls, leaving serialization and parsing to the injected processor.
 * GetXmlFromValues builds controls from the dictionary, then copies in any control from the
 * existing XML whose type it lacks, so edited values replace old ones. GetValuesFromXml turns XML
 * back into key/value pairs.
 */
using System.Collections.Generic;
using System.IO;
using TalraLio.Common.Devices.Configuration;

namespace TalraLio.Devices.PhilipsSpeechMike.Configuration
{

	public class PhilipsConfigurationXmlGenerator : IConfigurationXmlGenerator
	{
		
		private readonly IConfigurationXmlProcessor _xmlProcessor;

		public PhilipsConfigurationXmlGenerator() : this(new ConfigurationXmlProcessor())
		{

		}

		public PhilipsConfigurationXmlGenerator(IConfigurationXmlProcessor xmlProcessor)
		{
			_xmlProcessor = xmlProcessor;

		}

		public string GetXmlFromValues(IDictionary<string, object> values, string currentXml)
		{
			var configControls = new List<configControl>();

			AddConfigControl("NewOnSend", values, configControls);
			AddConfigControl("NewFromDevice", values, configControls);
			
			// currentXml must not be null, because Length is read directly; an empty string skips
			// the merge, so the XML holds only the supplied keys.
			if (currentXml.Length > 0)
			{
				//Hide anything that we're not explicitly editing.				
				AddMissingFields(currentXml, configControls);
			}

			var config = new config {controls = configControls.ToArray()};


			return _xmlProcessor.GetConfigXml(config);
		}


		public List<KeyValuePair<string, object>> GetValuesFromXml(string xml)
		{
			var values = new List<KeyValuePair<string, object>>();


			if (xml.Length > 0)
			{
				using (var sr = new StringReader(xml))
				{
					var config = _xmlProcessor.GetConfigObject(sr);

					if (config != null)
					{
						foreach (var configControl in config.controls)
						{
							// Values come back as strings, not the objects passed in, and repeated
							// control types become repeated pairs.
							values.Add(new KeyValuePair<string, object>(configControl.controlType, configControl.value));
						}
					}
				}
			}

			return values;
		}

		public bool IsControlSpecificInfoKey(string key)
		{
			switch (key)
			{
				case "NewOnSend":
				case "NewFromDevice":
					return true;
				default:
					return false;
			}
		}

		private void AddMissingFields(string currentXml, List<configControl> configControls)
		{
			using (var sr = new StringReader(currentXml))
			{
				var config = _xmlProcessor.GetConfigObject(sr);

				if (config != null)

				{
					foreach (var configControl in config.controls)
					{
						// If values set NewOnSend and the old XML holds NewOnSend and X, only X is
						// copied.
						if (configControls.Exists(x => x.controlType == configControl.controlType) == false)
						{
							configControls.Add(configControl);
						}
					}
				}
			}
		}

		private static void AddConfigControl(string key, IDictionary<string, object> values, List<configControl> configControls)
		{
			if (values.ContainsKey(key))
			{
				// A key missing from values adds no control.
				configControls.Add(new configControl
				{
					controlType = key,
					value = values[key].ToString()
				});
			}


		}
	}
}
