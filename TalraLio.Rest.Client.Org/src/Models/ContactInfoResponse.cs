/*
 * Carries a user's contact protocols; the collection starts as an empty list, not null.
 */
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Org.Models
{
    public class ContactInfoResponse
    {
        public ICollection<ContactProtocol> Protocols { get; set; } = new List<ContactProtocol>();
    }
}
