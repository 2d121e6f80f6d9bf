/*
 * Deserializes identity export XML from a text reader into identityExport with XmlSerializer,
 * reading a whole document without schema validation.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TalraLio.Security.Identity.Wrappers;

namespace TalraLio.Security.Identity.Import
{
	public class IdentityXmlProcessor : IIdentityXmlProcessor
	{
		private readonly IIdentitySchemaProvider _schemaProvider;

		public IdentityXmlProcessor() : this(new IdentitySchemaProvider())
		{
		}

		public IdentityXmlProcessor(IIdentitySchemaProvider schemaProvider)
		{
			_schemaProvider = schemaProvider;
		}

		public identityExport GetIdentityXml(TextReader reader)
		{
			XmlReaderSettings settings = new XmlReaderSettings
			{
				ValidationType = ValidationType.None,
				ConformanceLevel = ConformanceLevel.Document
			};

			XmlReader xmlReader = XmlReader.Create(reader, settings);

			XmlSerializer serializer = new XmlSerializer(typeof(identityExport));

			// Malformed XML makes Deserialize throw an InvalidOperationException rather than
			// return null.
			return serializer.Deserialize(xmlReader) as identityExport;
		}
	}
}
