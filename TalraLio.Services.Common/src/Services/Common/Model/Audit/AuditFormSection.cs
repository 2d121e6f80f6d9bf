/*
 * Middle level of the form tree: a named, ordered section of an AuditForm whose Controls are
 * AuditFormControl items, keyed by Id through IModel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditFormSection : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// May be null when the payload omits it.
        /// </summary>
        [DataMember]
        public IEnumerable<AuditFormControl> Controls { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
