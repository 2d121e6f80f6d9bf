using System;
using System.Collections.Generic;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Input parameters for Task creation.
    /// </summary>
    public class TaskCreateRequest
    {
        /// <summary>
        /// Type of the task.
        /// </summary>
        public TaskType Type { get; set; }

        /// <summary>
        /// Display name of the task.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Original author of the task.
        /// </summary>
        public ReferenceIdentifier Author { get; set; }

        /// <summary>
        /// The user who dictated the task.
        /// </summary>
        public ReferenceIdentifier SubmittedBy { get; set; }

        /// <summary>
        /// Date by when the task needs to be completed by.
        /// </summary>
        public DateTimeOffset? RequiredBy { get; set; }

        /// <summary>
        /// A reference to the workflow the task is assigned to.
        /// During transcription, this represents the workflow status of the task.
        /// </summary>
        public ReferenceIdentifier Workflow { get; set; }

        /// <summary>
        /// A reference to the form which the task will be transcribed into.
        /// </summary>
        public ReferenceIdentifier WorkType { get; set; }

        /// <summary>
        /// Details of the priority the Task possesses.
        /// </summary>
        public ReferenceIdentifier Priority { get; set; }

        /// <summary>
        /// A reference to the form which the task will be transcribed into.
        /// </summary>
        public ReferenceIdentifier FormInstance { get; set; }

        /// <summary>
        /// Creation date of the task. Accepts up to seven decimal places for seconds value.
        /// Timezone should match with companies default timezone to create proper timestamps.
        /// </summary>
        public DateTimeOffset? Created { get; set; }

        /// <summary>
        /// Locking details of the task.
        /// </summary>
        public TaskRequestLock Lock { get; set; }

        /// <summary>
        /// Task Id of the tasks to be created, must be a new Guid.
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// Class containing boolean parameters for autoassignment behaviour in workflows, transition elements (currently just Escalate)
        /// update worktype or priority of task, if this property is false
        /// , the transition element cannot utilise these parameters.
        /// </summary>
        public AutoAssignedProperties AutoAssignedProperties { get; set; } = new AutoAssignedProperties();

        /// <summary>
        /// An optional list of comments to be added when the task is created.
        /// </summary>
        public ICollection<TaskCreateComment> Comments { get; set; } = new List<TaskCreateComment>();

        /// <summary>
        /// An optional list of Data Fields to be used to populate the Task's form. The form must be correctly locked (locked by the form locking system)
        /// before using this functionality, otherwise the data might not be version to the right version of the form.
        /// </summary>
        public ICollection<DataField> DataFields { get; set; } = new List<DataField>();
    }
}
