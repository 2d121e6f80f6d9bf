/*
 * Gives XmlSerializer a wrapper whose LanguagesText array is filled from unqualified languageText
 * child elements.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Synchronisation.Collections
{
    public class LanguageTextCollection
    {
        [XmlElement("languageText", Form = XmlSchemaForm.Unqualified)]
        public LanguageText[] LanguagesText { get; set; }
    }
}
