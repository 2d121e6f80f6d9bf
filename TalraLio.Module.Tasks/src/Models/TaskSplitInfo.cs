/*
 * Input for a task split: the client time, the dictation source, a group-task flag, the task infos
 * of the parts, the captured Performance, an optional overlap and a numeric task type.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;
    using Client.API.Model;
    using Core;
    using Services.Common.Model;
    using TaskInfo = Services.Common.Model.TaskInfo;

    internal class TaskSplitInfo
    {
        public DateTimeOffset ClientTime { get; set; }

        public DictationSource Source { get; set; }

        public bool GroupTask { get; set; }

        public TaskInfo[] TaskInfos { get; set; }

        public Performance Performance { get; set; }

        public int? Overlap { get; set; }

        public int TaskType { get; set; }
    }
}
