/*
 * Input for a task merge: the attachment ids, the target tasks, and a flag for skipping the merge.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;

    internal class TaskMergeInfo
    {
        public Guid[] AttachmentIds { get; set; }

        public MergedTaskTarget[] TargetTasks { get; set; }

        public bool SkipMerge { get; set; }
    }
}
