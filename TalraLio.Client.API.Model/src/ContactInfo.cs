/*
 * Wraps a collection of contact protocols; the collection is not created here and stays null until
 * assigned.
 */
using TalraLio.Services.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TalraLio.Client.API.Model
{
    public class ContactInfo
    {
        public ICollection<ContactProtocol> Protocols { get; set; }
    }
}
