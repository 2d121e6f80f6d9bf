using System.Xml.Schema;

namespace TalraLio.Common.Devices
{
    /// <summary>
    /// Returns an xml schema
    /// </summary>
    public interface ISchemaProvider
    {
        /// <summary>
        /// Supplies the schema used to validate XML.
        /// </summary>
        XmlSchema GetSchema();
    }
}
