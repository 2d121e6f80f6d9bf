/*
 * A serializable task snapshot with ids, title, client and matter text, effort estimate, document
 * count, the users who authored, created and submitted it, and its creation, sent, required-by and
 * completion times. It implements IModel and IExtensibleDataObject, so members unknown to this
 * contract survive a deserialize-serialize round trip in ExtensionData.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class HistoricTask : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int ReferenceId { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Client { get; set; }

        [DataMember]
        public string Matter { get; set; }

        [DataMember]
        public int EffortEstimate { get; set; }

        [DataMember]
        public string ExternalId { get; set; }

        [DataMember]
        public int DocumentCount { get; set; }

        [DataMember]
        public Guid AuthorId { get; set; }

        [DataMember]
        public Guid? SubmittedBy { get; set; }

        [DataMember]
        public Guid CreatedBy { get; set; }

        [DataMember]
        public Guid AuthorDepartmentId { get; set; }

        [DataMember]
        public string WorkType { get; set; }

        [DataMember]
        public DateTimeOffset? RequiredBy { get; set; }

        [DataMember]
        public DateTimeOffset CreationDate { get; set; }

        /// <summary>
        /// SentDate and CompletionDate are nullable, so an unset milestone is null instead of a
        /// minimum date.
        /// </summary>
        [DataMember]
        public DateTimeOffset? SentDate { get; set; }

        [DataMember]
        public DateTimeOffset? CompletionDate { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public Byte[] Timestamp { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
