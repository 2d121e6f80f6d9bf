/*
 * Serialises an object to an XML string with no XML declaration, and can optionally drop the
 * default namespace declarations from the root element.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TalraLio.Security.Identity.Helpers
{
	internal static class XmlUtilities
	{
		internal static string Serialise<T>(T obj)
		{
			return Serialise(obj, false);
		}

		internal static string Serialise<T>(T obj, bool suppressNamespaces)
		{
			var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
			
			// Uses the static type T, so a derived object passed as its base type is serialised as
			// the base type.
			var serializer = new XmlSerializer(typeof(T));
			var stringWriter = new StringWriter();

			using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
			{
				var namespaces = new XmlSerializerNamespaces();
				if (suppressNamespaces)
				{
					// Mapping the empty prefix to the empty namespace keeps XmlSerializer from
					// adding its default xsi and xsd declarations.
					namespaces.Add(String.Empty, String.Empty);
				}
				serializer.Serialize(xmlWriter, obj, namespaces);
				return stringWriter.ToString();
			}
		}
	}
}
