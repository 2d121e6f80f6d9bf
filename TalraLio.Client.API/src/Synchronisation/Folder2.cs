/*
 * Deserializes an element named "folder2" with exactly the attributes and model mapping of Folder.
 */
using System.Xml.Serialization;


namespace TalraLio.Client.API.Synchronisation
{
    [XmlRoot(ElementName = "folder2", Namespace = "", IsNullable = false)]
    public class Folder2 : Folder
    {

    }
}
