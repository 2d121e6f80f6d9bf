/*
 * One name/value attribute, tied to its form template by FormTemplateId, serialized as a data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class FormTemplateValue
    {
        [DataMember]
        public Guid FormTemplateId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
