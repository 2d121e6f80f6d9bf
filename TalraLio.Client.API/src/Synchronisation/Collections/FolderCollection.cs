/*
 * Lets XmlSerializer fill two separate arrays: unqualified folder elements go into Folders and
 * folder2 elements go into Folders2.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Synchronisation.Collections
{
    public class FolderCollection
    {
        [XmlElement("folder", Form = XmlSchemaForm.Unqualified)] public Folder[] Folders { get; set; }

        [XmlElement("folder2", Form = XmlSchemaForm.Unqualified)]
        public Folder2[] Folders2 { get; set; }
    }
}
