/*
 * The body that AuthenticateHandler returns: the current user's profile, Role copied from session
 * info, and Rights holding the granted right GUIDs as strings, empty when none are held.
 */
using System;
using API = TalraLio.Client.API.Model;

namespace TalraLio.Module.Tasks.Models
{
    internal class UserAuth
    {
        public Guid Id { get; set; }
        
        public string DisplayName { get; set; }

        public NetCommon.UserRole Role { get; set; }

        public string[] Rights { get; set; }

        public string Department { get; set; }

        public Guid DepartmentId { get; set; }

        public string[] Emails { get; set; }

        public string JobTitle { get; set; }

        public string OfficeName { get; set; }

        public API.ContactInfo ContactInfo { get; set; }
    }
}
