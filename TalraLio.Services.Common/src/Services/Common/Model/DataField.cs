/*
 * Defines a data field, optionally tied to a company, with a namespace, name, numeric data type,
 * custom attribute name, display name and the values it allows.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class DataField
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Defaults to "Default", so a field created without a namespace still has one.
        /// </summary>
        [DataMember]
        public string Namespace { get; set; } = "Default";

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short DataType { get; set; }

        [DataMember]
        public string CustomAttributeName { get; set; }

        /// <summary>
        /// DisplayName and AllowedValues start empty, not null, so new fields show no label and
        /// allow no listed values until these are set.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; } = string.Empty;

        [DataMember]
        public DataFieldValue[] AllowedValues { get; set; } = Array.Empty<DataFieldValue>();
    }
}
