/*
 * Describes a user for the page. Id is a string here, while UserAuth.Id is a Guid. Emails and
 * ContactInfo may be null.
 */
using System;

namespace TalraLio.Module.Tasks.Models
{
    public class User
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string Department { get; set; }

        public Guid DepartmentId { get; set; }

        public string[] Emails { get; set; }

        public string JobTitle { get; set; }

        public string OfficeName { get; set; }

        public Client.API.Model.ContactInfo ContactInfo { get; set; }
    }
}
