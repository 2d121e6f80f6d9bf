/*
 * Groups a contact's protocols into one collection, which starts empty rather than null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class ContactInfo
	{
		[DataMember]
		public ICollection<ContactProtocol> Protocols { get; set; } = new Collection<ContactProtocol>();
	}
}
