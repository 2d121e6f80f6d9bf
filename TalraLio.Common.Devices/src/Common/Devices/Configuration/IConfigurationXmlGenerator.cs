using System.Collections.Generic;

namespace TalraLio.Common.Devices.Configuration
{
    /// <summary>
    /// Converts between control-specific key/value pairs and the XML that stores them.
    /// </summary>
    public interface IConfigurationXmlGenerator
    {
        /// <summary>
        /// Gets a new Xml string based on the passed in controlSpecificInfo keyValuePairs - these form new child nodes
        /// </summary>
        string GetXmlFromValues(IDictionary<string, object> values, string currentXml);

        /// <summary>
        /// Gets a list of controlSpecificInfoKeys to object values
        /// </summary>
        List<KeyValuePair<string, object>> GetValuesFromXml(string xml);

        /// <summary>
        /// Provides a mechanism to exclude nodes that have otherwise been properly mapped eg "type"
        /// </summary>
        bool IsControlSpecificInfoKey(string key);
    }
}
