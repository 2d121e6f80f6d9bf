/*
 * Settable data for a new task. The nullable Guid and DictationSource members can be left unset,
 * while TaskType, CreationDate and WorkflowSetByUser, being value types, always hold a value.
 */
using System;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.Module.Tasks.Models
{
    public class PostTaskData
    {
        public TaskType TaskType { get; set; }

        public DictationSource? Source { get; set; }

        public Guid? WorkTypeId { get; set; }

        public Guid? WorkflowId { get; set; }

        public Guid? FormInstanceId { get; set; }

        public string Title { get; set; }

        public Guid? CreateOnBehalfOf { get; set; }

        public Guid? SubmittedBy { get; set; }

        public DateTimeOffset CreationDate { get; set; }

        public bool WorkflowSetByUser { get; set; }
    }
}
