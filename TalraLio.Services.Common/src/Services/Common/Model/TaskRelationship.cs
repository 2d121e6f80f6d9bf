/*
 * Links a task to a related task, with the kind of link given as a byte.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class TaskRelationship
    {
        [DataMember]
        public Guid TaskId { get; set; }
        [DataMember]
        public Guid RelatedTaskId { get; set; }
        [DataMember]
        public byte RelationshipType { get; set; }
    }
}
