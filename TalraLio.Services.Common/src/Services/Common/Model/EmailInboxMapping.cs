/*
 * Maps an email address to an optional work type and workflow, with an optional numeric id.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class EmailInboxMapping
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        public Guid? WorkTypeGuid { get; set; }

        [DataMember]
        public Guid? WorkflowGuid { get; set; }
    }
}
