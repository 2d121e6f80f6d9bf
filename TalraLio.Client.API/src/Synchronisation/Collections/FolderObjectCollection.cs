/*
 * Gives XmlSerializer a wrapper whose FolderObjects array is filled from every unqualified
 * folderObject child element in the payload.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Synchronisation.Collections
{
    public class FolderObjectCollection
    {
        // ReSharper disable once InconsistentNaming
        [XmlElement("folderObject", Form = XmlSchemaForm.Unqualified)]
        public FolderObject[] FolderObjects { get; set; }
    }
}
