/*
 * Gives XmlSerializer a wrapper whose PropertyValues array is filled from unqualified
 * propertyvalue child elements.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Synchronisation.Collections
{
    public class PropertyValueCollection
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build this type.
        /// </summary>
        public PropertyValueCollection() { }

        [XmlElement("propertyvalue", Form = XmlSchemaForm.Unqualified)]
        public PropertyValue[] PropertyValues { get; set; }
    }    
}
