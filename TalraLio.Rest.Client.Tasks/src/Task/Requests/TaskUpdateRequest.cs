using System;
using System.Collections.Generic;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using Newtonsoft.Json;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Input parameters for Task update.
    /// </summary>
    public class TaskUpdateRequest
    {
        /// <summary>
        /// This is a mandatory parameter.
        /// Unique identifier of an existing task to be updated.
        /// Need to query and obtain the identifier of an existing Task
        /// </summary>
        [JsonIgnore]
        public Guid Id { get; }

        /// <summary>
        /// Parameter that determines the current state of the Task.
        /// </summary>
        public TaskState State { get; set; }

        /// <summary>
        /// Display name of the task.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Required parameter to set the workflow on the task.
        /// </summary>
        public ReferenceIdentifier Workflow { get; set; }

        /// <summary>
        /// Required parameter to set the priority on the task.
        /// </summary>
        public ReferenceIdentifier Priority { get; set; }

        /// <summary>
        /// Mandatory parameter ot set the worktype on the task.
        /// </summary>
        public ReferenceIdentifier WorkType { get; set; }

        /// <summary>
        /// A reference to the form which the task will be transcribed into.
        /// </summary>
        public ReferenceIdentifier FormInstance { get; set; }

        /// <summary>
        /// A reference to the voice file to be updated.
        /// </summary>
        public TaskUpdateVoiceFile VoiceFile { get; set; }

        /// <summary>
        /// Transcription to update.
        /// </summary>
        public TaskUpdateTranscription Transcription { get; set; }

        /// <summary>
        /// Class containing boolean parameters for autoassignment behaviour in workflows, transition elements (currently just Escalate)
        /// update worktype or priority of task, if this property is false
        /// , the transition element cannot utilise these parameters.
        /// </summary>
        public AutoAssignedProperties AutoAssignedProperties { get; set; }

        /// <summary>
        /// Indicates if this task is marked as confidential.
        /// </summary>
        public bool Confidential { get; set; }

        /// <summary>
        /// Estimated effort required to transcribe the task.
        /// </summary>
        public TimeSpan? EffortEstimate { get; set; }

        /// <summary>
        /// Date by when the task needs to be completed by.
        /// </summary>
        public DateTimeOffset? RequiredBy { get; set; }

        /// <summary>
        /// Dictionary of file attachment parameters that needs to be updated.
        /// </summary>
        public IDictionary<Guid, TaskUpdateFile> Files { get; }

        /// <summary>
        /// Dictionary of links associated with the task that needs to be updated.
        /// </summary>
        public IDictionary<Guid, TaskUpdateLink> Links { get; }

        /// <summary>
        /// A collection of data fields entered as part of the task's transcription. The data fields ID's are ommitted as they will be generated from the FormInstance request.
        /// </summary>
        public IDictionary<string, DataField> DataFields { get; }

        /// <summary>
        /// Dictionary of existing Task comments that needs to be updated.
        /// </summary>
        public IDictionary<Guid, TaskUpdateComment> Comments { get; set; }

        /// <summary>
        /// Task's external reference.
        /// </summary>
        public IDictionary<Guid, ExternalReference> ExternalReferences { get; set; }

        /// <summary>
        /// Set to identify the task as sent for transcription  
        /// NOTE - this parameter can only be updated via API call triggered from a recording station
        /// will be defaulted to UTC if no timezone is assigned
        /// </summary>
        public DateTimeOffset? Sent { get; set; }

        /// <summary>
        /// Set to identify the task as completed
        /// </summary>
        public DateTimeOffset? Completed { get; set; }

        /// <summary>
        /// Locking details of the task.
        /// </summary>
        public TaskRequestLock Lock { get; set; }


        /// <summary>
        /// Required field to receive Statistics for advanced task tracking.
        /// </summary>
        public List<TaskUpdateStatistic> Statistics { get; set; }

        /// <summary>
        /// Flag to mark completed task as merged if that task is merged in to another task
        /// </summary>
        public bool MergeActioned { get; set; }

        /// <summary>
        /// Id can be set only here, and JsonIgnore keeps it out of the request body, so it must
        /// travel in the route.
        /// </summary>
        public TaskUpdateRequest(Guid id)
        {
            Id = id;
            // Files, Links and DataFields have no setter. They are created here so callers can add
            // entries without null checks.
            Files = new Dictionary<Guid, TaskUpdateFile>();
            Links = new Dictionary<Guid, TaskUpdateLink>();
            DataFields = new Dictionary<string, DataField>();
            // Comments, ExternalReferences and Statistics have setters, so a caller can replace
            // them with null after construction.
            Comments = new Dictionary<Guid, TaskUpdateComment>();
            ExternalReferences = new Dictionary<Guid, ExternalReference>();
            Statistics = new List<TaskUpdateStatistic>();
        }
    }
}
