/*
 * Audit record of a form and the root of a nested tree. Sections holds AuditFormSection items,
 * each section holds AuditFormControl items, and each control holds AuditFormControlOption items.
 * Serializing the form therefore writes the whole tree in one payload, and every level carries its
 * own Deleted flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditForm : IAuditModel, IExtensibleDataObject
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
        public Guid FormId { get; set; }

        [DataMember]
        public Guid FormInstanceId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public Guid? ExternalFormId { get; set; }

        [DataMember]
        public Guid? ExternalInstanceId { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public string ServiceProviderId { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// Declared as IEnumerable, so the concrete collection type is left to the serializer. The
        /// member may be null when the payload omits it, so readers must allow for that before
        /// enumerating.
        /// </summary>
        [DataMember]
        public IEnumerable<AuditFormSection> Sections { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
