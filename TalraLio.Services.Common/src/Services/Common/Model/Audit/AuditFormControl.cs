/*
 * One control inside an AuditFormSection, holding its display settings, its default value and its
 * list of AuditFormControlOption choices. Unlike the audit models, it implements IModel, keyed by
 * Id, and carries none of the audit fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditFormControl : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Type is a plain int, so any int value deserializes without a check.
        /// </summary>
        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public bool Required { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public string TaskAttributeName { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public IEnumerable<AuditFormControlOption> Options { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
