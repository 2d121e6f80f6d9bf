using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;

namespace TalraLio.Services.Factory.Helpers
{
	class XmlUtilities
	{
		public static string Escape(string content)
		{
			// Replaces the five XML special characters with entities; a null input returns null.
			return SecurityElement.Escape(content);
		}

		/// <summary>
		/// Serialise to Xml.
		/// </summary>
		/// <typeparam name="T">Type of object to serialise.</typeparam>
		/// <param name="obj">Object that is being serialised.</param>
		/// <returns>Returns an xml string.</returns>
		public static string Serialise<T>(T obj)
		{
			return Serialise(obj, false);
		}


		/// <summary>
		/// Output has no XML declaration. With suppressNamespaces the xsi and xsd prefixes are left
		/// off the root element.
		/// </summary>
		public static string Serialise<T>(T obj, bool suppressNamespaces)
		{
			var serializer = new XmlSerializer(typeof(T));
			var textWriter = new StringWriter();
			var settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;

			using (var writer = XmlWriter.Create(textWriter, settings))
			{
				var namespaces = new XmlSerializerNamespaces();
				if (suppressNamespaces)
				{
					namespaces.Add(string.Empty, string.Empty);
				}
				
				serializer.Serialize(writer, obj, namespaces);
				// Reads the buffer inside the using block, before the writer is disposed; anything
				// the writer has not yet flushed is not included.
				return textWriter.ToString();
			}
		}

		/// <summary>
		/// Tests whether can deserialise.
		/// </summary>
		public static bool CanDeserialise<T>(string xml)
		{
			var serializer = new XmlSerializer(typeof(T));


			// Setting XmlResolver to null stops external entities and DTDs from being resolved
			// while the root element is checked.
			using (XmlReader xmlReader = new XmlTextReader(new StringReader(xml)) { XmlResolver = null })
			{
				// Only checks whether the root element matches T; it does not check the rest of
				// the document.
				return serializer.CanDeserialize(xmlReader);
			}
		}

		/// <summary>
		/// Deserialise from Xml.
		/// </summary>
		/// <typeparam name="T">Type of object.</typeparam>
		/// <param name="xml">Xml string.</param>
		/// <returns>Returns an object of the specified type.</returns>
		public static T Deserialise<T>(string xml)
		{
			// Throws InvalidOperationException when the XML does not match T.
			var serializer = new XmlSerializer(typeof(T));

			using (var textReader = new StringReader(xml))
			{
				return (T)serializer.Deserialize(textReader);
			}
		}
	}
}
