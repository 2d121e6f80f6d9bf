/*
 * Sync form of one user's membership in one department, with an Id of its own.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class UserDepartment : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }

        [DataMember]
        public DateTimeOffset Added { get; set; }

        /// <summary>
        /// Removed stays null while the membership has no end time; Added is non-nullable, so it
        /// always holds a value.
        /// </summary>
        [DataMember]
        public DateTimeOffset? Removed { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
