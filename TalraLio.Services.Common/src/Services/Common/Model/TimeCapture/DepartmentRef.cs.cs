/*
 * Small serializable department reference that Activity, Task, TaskRef and UserRef nest.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class DepartmentRef : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Deleted is a nullable time rather than a flag; null means no deletion time is recorded.
        /// </summary>
        [DataMember]
        public DateTimeOffset? Deleted { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
