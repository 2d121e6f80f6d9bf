/*
 * Gives XmlSerializer a wrapper whose Tasks array is filled from unqualified task elements.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Synchronisation.Collections
{
    public class TaskCollection
    {
        [XmlElement("task", Form = XmlSchemaForm.Unqualified)]
        public Task[] Tasks { get; set; }
    }
}
