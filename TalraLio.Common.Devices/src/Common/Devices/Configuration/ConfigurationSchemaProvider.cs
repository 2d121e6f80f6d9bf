/*
 * Loads the configuration XSD embedded in this assembly and returns it parsed, or null if no
 * resource has that name.
 */
using System.IO;
using System.Reflection;
using System.Xml.Schema;

namespace TalraLio.Common.Devices.Configuration
{
	public class ConfigurationSchemaProvider : ISchemaProvider
	{
		public XmlSchema GetSchema()
		{
			using(Stream xsdStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
				"TalraLio.Common.Devices.Configuration.ConfigurationSchema.xsd"))
			{
				if(xsdStream != null)
				{
					return XmlSchema.Read(xsdStream, null);
				}
			}
			return null;
		}
	}
}
