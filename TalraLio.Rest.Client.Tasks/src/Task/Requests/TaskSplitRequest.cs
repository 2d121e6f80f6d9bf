using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Request DTO used to request a task split operation.
    /// </summary>
    public class TaskSplitRequest
    {
        /// <summary>
        /// The backdated timestamp to assign the splith tasks.
        /// </summary>
        public DateTimeOffset? Created { get; set; }

        /// <summary>
        /// The list of task splits.
        /// </summary>
        public List<TaskSplit> TaskSplits { get; set; } = new List<TaskSplit>();

        /// <summary>
        /// Optional parameter to determine whether the tasks should be grouped together,
        /// if set to true, no other tasks will be transcribed until all grouped tasks
        /// are completed.
        /// </summary>
        public bool? GroupTask { get; set; }

        /// <summary>
        /// Optional parameter to overwrite the parent task's billable statistic information.
        /// If not provided, the parents billable statistic will be reused.
        /// </summary>
        public TaskUpdateStatistic Statistic { get; set; }
    }
}
