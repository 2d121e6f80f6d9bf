/*
 * Subset of Task nested in Activity. It drops effort estimate, external id, document count, dates
 * and the deleted flag, and keeps the descriptive strings and the nested customer, requestor and
 * department.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    /// <summary>
    /// Lightweight Task for use in Activities
    /// </summary>
    [DataContract]
    public class TaskRef : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String ReferenceId { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public String WorkType { get; set; }

        [DataMember]
        public String Client { get; set; }

        [DataMember]
        public String Matter { get; set; }

        /// <summary>
        /// Requestor, Department and Customer nest further objects, so serializing a TaskRef also
        /// serializes them.
        /// </summary>
        [DataMember]
        public UserRef Requestor { get; set; }

        [DataMember]
        public DepartmentRef Department { get; set; }

        [DataMember]
        public UserRef Customer { get; set; }


        public ExtensionDataObject ExtensionData { get; set; }
    }
}
