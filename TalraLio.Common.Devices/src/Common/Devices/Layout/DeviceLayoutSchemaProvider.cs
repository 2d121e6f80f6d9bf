/*
 * Loads the device layout XSD embedded in this assembly and returns it parsed, or null if that
 * resource is absent.
 */
using System.IO;
using System.Reflection;
using System.Xml.Schema;

namespace TalraLio.Common.Devices.Layout
{
	public class DeviceLayoutSchemaProvider : ISchemaProvider
	{
		public XmlSchema GetSchema()
		{
			using(Stream xsdStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
				"TalraLio.Common.Devices.Layout.DeviceLayout.xsd"))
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
