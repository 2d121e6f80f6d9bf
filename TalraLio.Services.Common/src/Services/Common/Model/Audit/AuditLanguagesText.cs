/*
 * Audit record of one text value in one locale, keyed by Id, alongside the shared audit fields.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditLanguagesText : IAuditModel, IExtensibleDataObject
    {
        [DataMember]
        public int AuditId { get; set; }

        [DataMember]
        public int Action { get; set; }

        [DataMember]
        public Guid ActionById { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public DateTimeOffset EffectiveFrom { get; set; }

        [DataMember]
        public DateTimeOffset? EffectiveTo { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public DateTime AddedAt { get; set; }

        [DataMember]
        public DateTime UpdatedAt { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Text may be null or empty, and nothing here checks it.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Locale is a plain int, and this type gives no mapping from it to a culture.
        /// </summary>
        [DataMember]
        public int Locale { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
