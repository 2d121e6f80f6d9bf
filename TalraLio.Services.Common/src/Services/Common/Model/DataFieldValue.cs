/*
 * Holds one allowed value for the data field whose id it carries.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class DataFieldValue
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid DataFieldId { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
