/*
 * Describes a class of activity as a data contract, with flags for billable, deleted, global and
 * default, an optional owning company and external id, a timestamp, and the departments it applies
 * to.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class ActivityClass : IExtensibleDataObject
    {
        /// <summary>
        /// Starts Departments as an empty list so that code building an instance can enumerate it
        /// without a null check.
        /// </summary>
        public ActivityClass()
        {
            Departments = new List<DepartmentRef>();
        }

        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public bool Billable { get; set; }
        [DataMember]
        public int Version { get; set; }
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        public bool Global { get; set; }
        [DataMember]
        public bool Default { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public Guid? CompanyId { get; set; }
        [DataMember]
        public byte[] Timestamp { get; set; }
        [DataMember]
        public Guid? ExternalId { get; set; }

        [DataMember]
        public IEnumerable<DepartmentRef> Departments { get; set; }


        /// <summary>
        /// Holds any incoming members that this contract does not declare, so that they survive a
        /// read-then-write round trip through the data contract serializer.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
