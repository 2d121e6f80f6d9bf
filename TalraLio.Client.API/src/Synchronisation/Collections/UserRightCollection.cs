/*
 * Gives XmlSerializer a wrapper whose UserRights array is filled from unqualified userRight
 * elements.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Synchronisation.Collections
{
    public class UserRightCollection
    {
        [XmlElement("userRight", Form = XmlSchemaForm.Unqualified)] public UserRight[] UserRights { get; set; }
    }
}
