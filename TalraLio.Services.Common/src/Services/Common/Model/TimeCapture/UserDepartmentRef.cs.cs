/*
 * Serializable view of one department membership, keyed by DepartmentId, with the department Name
 * and Added and Removed times; Removed is nullable and null while no end time is recorded.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class UserDepartmentRef : IExtensibleDataObject
    {
        [DataMember]
        public Guid DepartmentId { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public DateTimeOffset Added { get; set; }

        [DataMember]
        public DateTimeOffset? Removed { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
