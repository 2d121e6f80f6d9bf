using System;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// References information about how a Task relates to an external system.
    /// </summary>
    public class ExternalReference
    {
        /// <summary>
        /// The unique id of the ref.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The reference id of the task. This is the internal reference required by the external system to identify the Task.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// The type of record held in the external system. This ultimately determines how TalraLio interacts with the external system.
        /// </summary>
        public ExternalReferenceType Type { get; set; }

        /// <summary>
        /// Creation date of the task. This will always indicate 'now' of Task's submission time.
        /// </summary>
        public DateTimeOffset? Created { get; set; }

        /// <summary>
        /// Details how communication between TalraLio and the external system is progressing.
        /// </summary>
        public ExternalReferenceState State { get; set; }
    }
}
