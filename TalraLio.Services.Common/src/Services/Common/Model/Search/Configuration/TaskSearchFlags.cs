/*
 * Bit flags choosing which related data a task search returns, one bit per option, combined with
 * bitwise OR; None is 0 and means no extra data.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Configuration
{
    [DataContract]
    [Flags]
    public enum TaskSearchFlags
    {
        None = default,
        IncludeAuthor = 1 << 0,
        IncludeAuthorDepartment = 1 << 1,
        IncludeAuthorOffice = 1 << 2,
        IncludeSubmittedBy = 1 << 3,
        IncludeCreatedBy = 1 << 4,
        IncludeWorkflow = 1 << 5,
        IncludeExternalReferences = 1 << 6,
        IncludeCustomAttributes = 1 << 7,
        IncludeComments = 1 << 8,
        IncludeDeadlineInformation = 1 << 9,
        IncludePriority = 1 << 10,
        IncludeFiles = 1 << 11,
        IncludeTaskState = 1 << 12,
        IncludeProfiling = 1 << 13,
        IncludeWorkType = 1 << 14,
        IncludeWorkflowStep = 1 << 15,
        IncludeRelatedTasks = 1 << 16,

        /// <summary>
        /// IncludeAll ORs bits 0 to 16 except IncludeProfiling (bit 13), giving 131071 - 8192 =
        /// 122879, so profiling and every flag from bit 17 up must be OR'd in separately.
        /// </summary>
        IncludeAll = IncludeAuthor | IncludeAuthorDepartment | IncludeAuthorOffice |
                     IncludeSubmittedBy | IncludeCreatedBy | IncludeWorkflow |
                     IncludeExternalReferences | IncludeCustomAttributes | IncludeComments |
                     IncludeDeadlineInformation | IncludePriority | IncludeFiles |
                     IncludeTaskState | IncludeWorkType |
                     IncludeWorkflowStep | IncludeRelatedTasks,

        // Options the client API (018) and the tasks module (066) ask for.
        ExcludeInitialState = 1 << 17,
        IncludeAdTypeValues = 1 << 18,
        IncludeFormNames = 1 << 19,
        IncludePriorityValues = 1 << 20,
        IncludeStateToken = 1 << 21,
        IncludeTaskNames = 1 << 22,
        AllMetaData = 1 << 23,
        GetTaskProperties = 1 << 24,
        /// <summary>
        /// Bit 25 is the highest used, so any combination of these flags still fits in a positive
        /// int.
        /// </summary>
        GetTaskRelationships = 1 << 25
    }
}
