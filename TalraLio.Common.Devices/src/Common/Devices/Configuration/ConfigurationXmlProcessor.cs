/*
 * Converts between configuration XML text and the config object graph with XmlSerializer,
 * validating input against the schema from an ISchemaProvider, by default the embedded
 * configuration schema.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Common.Devices.Configuration
{
	public class ConfigurationXmlProcessor : IConfigurationXmlProcessor
	{
		private readonly ISchemaProvider _schemaProvider;

		public ConfigurationXmlProcessor()
			: this(new ConfigurationSchemaProvider())
		{
		}

		public ConfigurationXmlProcessor(ISchemaProvider schemaProvider)
		{
			_schemaProvider = schemaProvider;
		}

		public config GetConfigObject(TextReader reader)
		{
			XmlSchema configurationSchema = _schemaProvider.GetSchema();
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.Schemas.Add(configurationSchema);
			// we want to validate schema
			settings.ValidationType = ValidationType.Schema;
			// Fragment conformance relaxes the document-level rules, so the input need not be a
			// single well-formed document.
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			XmlReader xmlReader = XmlReader.Create(reader, settings);
			XmlSerializer serializer = new XmlSerializer(typeof (config));
			return serializer.Deserialize(xmlReader) as config;
		}

		public string GetConfigXml(config config)
		{
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };

			// Create an empty namespace and namespace declarations.
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace stops the serializer from adding its
			// default xsi and xsd namespace declarations to the root element.
			ns.Add(string.Empty, string.Empty);

			using (StringWriter writer = new StringWriter())
			{
				XmlWriter xmlWriter = XmlWriter.Create(writer, settings);
				XmlSerializer serializer = new XmlSerializer(typeof (config));
				serializer.Serialize(xmlWriter, config, ns);
				return writer.ToString();
			}
		}
	}
}
