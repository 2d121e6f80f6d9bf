/*
 * Holds one lookup table from source identifiers, the keys, to task property names, the values.
 * Most pairs map a string to the same string, but a few rename it. The dictionary uses the default
 * string comparer, so lookups are case-sensitive and ordinal.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Services.Helpers
{
    public static class SourceIdentificationMappings
    {
        /// <summary>
        /// Source identifier constants: their values are the keys callers look up in PropertyMap.
        /// </summary>
        private const string CompletionDateSourceId = "Completed";
        private const string TitleSourceId = "Title";
        private const string HasAttachmentsSourceId = "HasAttachments";
        private const string LockUserSourceId = "LockedByName";
        private const string PriorityGuidSourceId = "Priority";
        private const string LengthSourceId = "Length";
        private const string WorkflowGuidSourceId = "Workflow";
        private const string RequiredBySourceId = "RequiredBy";
        private const string CreatedSourceId = "Created";
        private const string StateSourceId = "State";
        private const string AuthorNameSourceId = "AuthorName";
        private const string SubmittedByNameSourceId = "SubmittedByName";
        private const string TaskCopiedSourceId = "TaskCopied";
        private const string StartById = "StartBy";
        /// <summary>
        /// Lowercase "id" maps to the property "Id"; because the comparer is case-sensitive,
        /// looking up "Id" finds nothing.
        /// </summary>
        private const string IdSourceId = "id";
        private const string EscalateIndicatorId = "EscalateIndicator";
        private const string StatusId = "Status";
        private const string TranscriptionId = "Transcription";
        /// <summary>
        /// EffortEstimate, ReferenceId and DeadlineState are source keys, even though they lack the
        /// SourceId suffix; their values equal the matching property names.
        /// </summary>
        private const string EffortEstimate = "EffortEstimate";
        private const string ReferenceId = "ReferenceId";
        private const string DeadlineState = "DeadlineState";
        private const string WorkflowStepId = "WorkflowStep";
        private const string AuthorJobTitleId = "AuthorJobTitle";
        private const string AuthorDepartmentNameId = "AuthorDepartmentName";
        /// <summary>
        /// The source key "IsProtect" resolves to the differently named property "Confidential".
        /// </summary>
        private const string IsProtectedSourceId = "IsProtect";
        private const string HasCommentsSourceId = "HasComments";
        private const string WorkflowNameSourceId = "WorkflowName";
        private const string TaskTypeSourceId = "TaskType";

        /// <summary>
        /// Property name constants: their values are what a PropertyMap lookup returns.
        /// </summary>
        private const string CompletionDateProperty = "Completed";
        private const string StartByProperty = "StartBy";
        private const string TitleProperty = "Title";
        private const string HasAttachmentsProperty = "HasAttachments";
        private const string LockUserProperty = "LockedByName";
        private const string PriorityProperty = "Priority";
        private const string LengthProperty = "Length";
        private const string WorkflowProperty = "Workflow";
        private const string RequiredByProperty = "RequiredBy";
        private const string CreatedProperty = "Created";
        private const string StateProperty = "State";
        private const string AuthorNameProperty = "AuthorName";
        private const string SubmittedByNameProperty = "SubmittedByName";
        private const string IdProperty = "Id";
        private const string EscalateIndicatorProperty = "EscalateIndicator";
        private const string StatusProperty = "Status";
        private const string TranscriptionProperty = "Transcription";
        private const string EffortEstimateProperty = "EffortEstimate";
        private const string ReferenceIdProperty = "ReferenceId";
        /// <summary>
        /// The source key "WorkflowStep" resolves to the property "Action", not to a property of
        /// the same name.
        /// </summary>
        private const string WorkflowStepProperty = "Action";
        private const string DeadlineStateProperty = "DeadlineState";
        /// <summary>
        /// The source key "TaskCopied" resolves to the shorter property name "Copied".
        /// </summary>
        private const string TaskCopiedProperty = "Copied";
        private const string AuthorJobTitleProperty = "AuthorJobTitle";
        private const string AuthorDepartmentNameProperty = "AuthorDepartmentName";
        private const string ConfidentialNameProperty = "Confidential";
        private const string HasCommentsProperty = "HasComments";
        private const string WorkflowNameProperty = "WorkflowName";
        private const string TaskTypeProperty = "TaskType";
        /// <summary>
        /// This property has no source constant; the table uses the literal "GroupTaskIdentifier"
        /// as its key.
        /// </summary>
        private const string GroupTaskIdentifierProperty = "GroupTaskIdentifier";

        /// <summary>
        /// Readonly fixes only the reference, so entries can still be changed through it. Because a
        /// collection initializer calls Add, a duplicate key here throws when the class is first
        /// used.
        /// </summary>
        public static readonly Dictionary<string, string> PropertyMap = new Dictionary<string, string>
        {
            { CompletionDateSourceId, CompletionDateProperty },
            { TitleSourceId, TitleProperty },
            { HasAttachmentsSourceId, HasAttachmentsProperty },
            { LockUserSourceId, LockUserProperty },
            { PriorityGuidSourceId, PriorityProperty },
            { LengthSourceId, LengthProperty },
            { WorkflowGuidSourceId, WorkflowProperty },
            { RequiredBySourceId, RequiredByProperty },
            { CreatedSourceId, CreatedProperty },
            { StateSourceId, StateProperty },
            { AuthorNameSourceId, AuthorNameProperty },
            { SubmittedByNameSourceId, SubmittedByNameProperty },
            { IdSourceId, IdProperty },
            { StartById, StartByProperty },
            { EscalateIndicatorId, EscalateIndicatorProperty },
            { StatusId, StatusProperty },
            { TranscriptionId, TranscriptionProperty },
            { EffortEstimate, EffortEstimateProperty },
            { ReferenceId, ReferenceIdProperty },
            { WorkflowStepId, WorkflowStepProperty },
            { TaskCopiedSourceId, TaskCopiedProperty },
            { DeadlineState, DeadlineStateProperty },
            { AuthorJobTitleId, AuthorJobTitleProperty },
            { AuthorDepartmentNameId, AuthorDepartmentNameProperty },
            { IsProtectedSourceId, ConfidentialNameProperty },
            { HasCommentsSourceId, HasCommentsProperty },
            { WorkflowNameSourceId, WorkflowNameProperty },
            { TaskTypeSourceId, TaskTypeProperty },
            { "GroupTaskIdentifier", GroupTaskIdentifierProperty }
        };
    }
}
