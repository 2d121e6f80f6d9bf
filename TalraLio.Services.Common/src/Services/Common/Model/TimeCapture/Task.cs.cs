/*
 * Serializable task record with reference id, work type, title, client, matter, effort estimate,
 * external id, document count, dates and a deleted flag. It carries customer, requestor and
 * department as nested UserRef and DepartmentRef objects.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class Task: IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String ReferenceId { get; set; }

        [DataMember]
        public String WorkType { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public String Client { get; set; }

        [DataMember]
        public String Matter { get; set; }

        [DataMember]
        public Int32 EffortEstimate { get; set; }

        [DataMember]
        public String ExternalId { get; set; }

        [DataMember]
        public Int32 DocumentCount { get; set; }

        [DataMember]
        public DateTimeOffset CreationDate { get; set; }

        /// <summary>
        /// SentDate and CompletionDate are nullable, while CreationDate is a non-nullable value
        /// that always holds a time.
        /// </summary>
        [DataMember]
        public DateTimeOffset? SentDate { get; set; }

        [DataMember]
        public DateTimeOffset? CompletionDate { get; set; }

        [DataMember]
        public Boolean Deleted { get; set; }

        [DataMember]
        public UserRef Customer { get; set; }

        /// <summary>
        /// Customer and Requestor are UserRef objects that may be null, and nothing here requires
        /// either.
        /// </summary>
        [DataMember]
        public UserRef Requestor { get; set; }

        [DataMember]
        public DepartmentRef Department { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
