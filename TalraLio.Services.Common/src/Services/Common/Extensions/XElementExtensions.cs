/*
 * Converts a LINQ to XML element into an XmlElement by loading it into a new XmlDocument and
 * returning that document's root.
 */
using System.Xml;
using System.Xml.Linq;

namespace TalraLio.Services.Common.Extensions
{
    public static class XElementExtensions
    {
        public static XmlElement ToXmlElement(this XElement el)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(el.CreateReader());

            return doc.DocumentElement;
        }
    }
}
