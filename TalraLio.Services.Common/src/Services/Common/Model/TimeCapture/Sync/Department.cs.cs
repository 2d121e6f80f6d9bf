/*
 * Sync form of a department, with a creation time, an optional deletion time, an optional company
 * and shift group, and a timezone name.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class Department: IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public DateTimeOffset Created { get; set; }

        [DataMember]
        public DateTimeOffset? Deleted { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public Guid? ShiftGroupId { get; set; }

        /// <summary>
        /// Timezone is a plain string, and nothing here checks its format.
        /// </summary>
        [DataMember]
        public String Timezone { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
