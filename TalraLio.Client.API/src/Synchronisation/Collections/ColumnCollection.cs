/*
 * Gives XmlSerializer a wrapper whose Columns array is filled from every unqualified productColumn
 * child element.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Synchronisation.Collections
{
    public class ColumnCollection
    {
        [XmlElement("productColumn", Form = XmlSchemaForm.Unqualified)]
        public Column[] Columns { get; set; }
    }
}
