using System;
using TalraLio.Rest.Client.Tasks.Models.Task;

namespace TalraLio.Rest.Client.Tasks.Models.WorkType
{
    /// <summary>
    /// Defines a type of work. A work type combines a Workflow and a Form. When a worker begins work on a Task, the Task takes on the properties/settings of its chosen worktype. 
    /// </summary>
    public class WorkType
    {
        /// <summary>
        /// ID of the worktype.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the worktype.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the worktype.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The Form which is associated with this worktype.
        /// </summary>
        public FormReference Form { get; set; }

        /// <summary>
        /// The Priority which is associated with this Worktype.
        /// </summary>
        public PriorityReference Priority { get; set; }

        /// <summary>
        /// The Workflow which is associated with this Worktype.
        /// </summary>
        public WorkflowReference Workflow { get; set; }

        /// <summary>
        /// The usage the WorkType can be used for.
        /// </summary>
        public WorkTypeUsage Usage { get; set; }

        /// <summary>
        /// True if the Worktype is disabled, and should not be assignable to tasks.
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// The effort multiplier to be used when calculating effort from duration.
        /// </summary>
        public double? EffortMultiplier { get; set; }

        /// <summary>
        /// The default effort to use when splitting an audio task.
        /// </summary>
        public int? DefaultEffort { get; set; }

        /// <summary>
        /// True if the Worktype is a favourite promoted to The Top.
        /// </summary>
        public bool IsFavourite { get; set; }
        
        /// <summary>
        /// The file name of the filter which this worktype is associated with.
        /// </summary>
        public string FileName { get; set; }
    }
}
