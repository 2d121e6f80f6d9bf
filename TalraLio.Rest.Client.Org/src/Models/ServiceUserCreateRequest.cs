/*
 * Request body naming a new client, with an optional department Guid that stays null unless set.
 */
using System;

namespace TalraLio.Rest.Client.Org.Models
{
    public class ServiceUserCreateRequest
    {
        public string ClientName { get; set; }
        public Guid? DepartmentId { get; set; } = null;
    }
}
