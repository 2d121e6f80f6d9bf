/*
 * Links a task to a related task, with the kind of relationship held in one byte.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Model
{
    [ExcludeFromCodeCoverage]
    public class TaskRelationship
    {
        public Guid TaskId { get; set; }
        public Guid RelatedTaskId { get; set; }
        public byte RelationshipType { get; set; }
    }
}
