/*
 * Translates single key/value fields between configuration names and layout names; subclasses
 * supply both name dictionaries and the value conversions, and this base only does the lookups.
 */
using System.Collections.Generic;

namespace TalraLio.Common.Devices.Configuration
{
	public abstract class KeyMapperBase : ILayoutConfigurationMapper
	{
		protected abstract IDictionary<string, string> ConfigurationLayoutMappings { get; }
		protected abstract IDictionary<string, string> LayoutConfigurationMappings { get; }

		protected abstract object ToConfigurationValue(string key, object value);

		protected abstract object ToLayoutValue(string key, object value);

		/// <summary>
		/// A mapped key is renamed and its value converted by ToLayoutValue, keyed by the new
		/// layout name: if "a" maps to "b", the result is ("b", ToLayoutValue("b", value)).
		/// Unmapped fields come back unchanged.
		/// </summary>
		public virtual KeyValuePair<string, object> ToLayoutField(KeyValuePair<string, object> configurationField)
		{
			if(ConfigurationLayoutMappings.ContainsKey(configurationField.Key))
			{
				var layoutField = ConfigurationLayoutMappings[configurationField.Key];
				var layoutValue = ToLayoutValue(layoutField, configurationField.Value);
				return new KeyValuePair<string, object>(layoutField, layoutValue);
			}
			return new KeyValuePair<string, object>(configurationField.Key, configurationField.Value);
		}

		/// <summary>
		/// Mirror of ToLayoutField using the reverse dictionary; it is not virtual, so subclasses
		/// cannot override this direction.
		/// </summary>
		public KeyValuePair<string, object> ToConfigurationField(KeyValuePair<string, object> layoutField)
		{
			if(LayoutConfigurationMappings.ContainsKey(layoutField.Key))
			{
				var configurationField = LayoutConfigurationMappings[layoutField.Key];
				var configurationValue = ToConfigurationValue(configurationField, layoutField.Value);
				return new KeyValuePair<string, object>(configurationField, configurationValue);
			}
			return new KeyValuePair<string, object>(layoutField.Key, layoutField.Value);
		}
	}
}
