/*
 * One choice of an AuditFormControl, placed by Order; its Id is a string rather than a Guid, and
 * it implements no model interface.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditFormControlOption : IExtensibleDataObject
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
