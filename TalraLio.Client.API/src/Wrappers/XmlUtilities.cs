using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// Contains methods to serialise and deserialise XML.
    /// </summary>
    public class XmlUtilities
    {
        /// <summary>
        /// Serialises a type to an XML string.
        /// </summary>
        /// <typeparam name="T">The type of the object to seralise.</typeparam>
        /// <param name="obj">The object to serialise.</param>
        /// <returns>The XML string which is a serialisation of the given type.</returns>
        public static string Serialise<T>(T obj)
        {
            return Serialise(obj, false);
        }

        /// <summary>
        /// Serialises a type to an XML string.
        /// </summary>
        /// <typeparam name="T">The type of the object to seralise.</typeparam>
        /// <param name="obj">The object to serialise.</param>
        /// <param name="suppressNamespaces">If true then any namespace elements are removed from the output.</param>
        /// <returns>The XML string which is a serialisation of the given type.</returns>
        public static string Serialise<T>(T obj, bool suppressNamespaces)
        {
            // A new serializer is built per call, typed by T rather than by the runtime type of
            // obj.
            var ser = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };

            using (var xmlWriter = XmlWriter.Create(writer, settings))
            {
                var ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer writing its
                // default xsi and xsd namespace declarations. When no mapping is added, those
                // defaults are written.
                if (suppressNamespaces)
                {
                    ns.Add(string.Empty, string.Empty);
                }

                ser.Serialize(xmlWriter, obj, ns);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Determines if an XML string can be serialised to a type.
        /// </summary>
        /// <typeparam name="T">The type to check to see if the xml string can be serialised to it.</typeparam>
        /// <param name="xml">The xml string to determine if it can be deserialised to the given type.</param>
        /// <returns>True if xml string can be serialised to the given type.</returns>
        public static bool CanDeserialise<T>(string xml)
        {
            var ser = new XmlSerializer(typeof(T));
            // A null XmlResolver stops the reader fetching external DTDs or entities.
            // CanDeserialize checks only that the root element matches T, not the whole document.
            using (XmlReader reader = new XmlTextReader(new StringReader(xml)) { XmlResolver = null })
            {
                return ser.CanDeserialize(reader);
            }
        }

        /// <summary>
        /// Deserialise an xml string into the given type.
        /// </summary>
        /// <typeparam name="T">The type to deserilise the given xml string into.</typeparam>
        /// <param name="xml">The xml string to deserialise.</param>
        /// <returns>The deserialised representation of the given xml string in the form of the given type.</returns>
        public static T Deserialise<T>(string xml)
        {
            var ser = new XmlSerializer(typeof(T));
            // A null string makes StringReader throw ArgumentNullException. Malformed or
            // mismatched XML surfaces as InvalidOperationException from Deserialize.
            using (var reader = new StringReader(xml))
            {
                return (T)ser.Deserialize(reader);
            }
        }
    }
}
