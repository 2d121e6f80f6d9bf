/*
 * Holds one named attribute value for the company whose id it carries.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class CompanySetting
    {
        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public string AttributeName { get; set; }

        [DataMember]
        public string AttributeValue { get; set; }
    }
}
