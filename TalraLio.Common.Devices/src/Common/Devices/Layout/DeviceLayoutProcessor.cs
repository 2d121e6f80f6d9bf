/*
 * Reads and writes device layout XML with XmlSerializer, validating input against the schema from
 * an ISchemaProvider, by default the embedded device layout schema.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Common.Devices.Layout
{
	public class DeviceLayoutProcessor : IDeviceLayoutProcessor
	{
		private readonly ISchemaProvider _schemaProvider;

		public DeviceLayoutProcessor()
			: this(new DeviceLayoutSchemaProvider())
		{
		}

		public DeviceLayoutProcessor(ISchemaProvider schemaProvider)
		{
			_schemaProvider = schemaProvider;
		}

		public layout GetLayoutObject(TextReader reader)
		{
			XmlSchema deviceLayoutSchema = _schemaProvider.GetSchema();
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.Schemas.Add(deviceLayoutSchema);
			// we want to validate schema
			settings.ValidationType = ValidationType.Schema;
			// Document conformance requires a single well-formed document with one root, unlike
			// the configuration reader, which accepts fragments.
			settings.ConformanceLevel = ConformanceLevel.Document;
			XmlReader xmlReader = XmlReader.Create(reader, settings);
			XmlSerializer serializer = new XmlSerializer(typeof (layout));
			return serializer.Deserialize(xmlReader) as layout;
		}

		public string GetLayoutXml(layout layout)
		{
			// Unlike the configuration writer, this keeps the XML declaration and the serializer's
			// default namespace declarations; with a StringWriter, the declaration reports UTF-16.
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Document;
			using (StringWriter writer = new StringWriter())
			{
				XmlWriter xmlWriter = XmlWriter.Create(writer, settings);
				XmlSerializer serializer = new XmlSerializer(typeof (layout));
				serializer.Serialize(xmlWriter, layout);
				return writer.ToString();
			}
		}
	}
}
