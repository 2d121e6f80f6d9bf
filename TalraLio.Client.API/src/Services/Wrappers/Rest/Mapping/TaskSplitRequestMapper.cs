/*
 * Builds a REST task-split request from a TaskSplitInfo: a statistic that puts the current task in
 * the Held state with its work time and start and end, plus one split entry per task info. Every
 * time value goes through TaskUpdateRequestMapper.ToDateTimeOffset with the performance's source
 * timezone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using TalraLio.Rest.Client.Tasks.Models.Task.Requests;
using TalraLio.Services.Common.Model;

using TaskSplit = TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskSplit;
using TaskState = TalraLio.Rest.Client.Tasks.Models.Task.Enums.TaskState;

namespace TalraLio.Client.API.Services.Wrappers.Rest.Mapping
{
    /// <summary>
    /// Maps from <see cref="Services.Common.Model.TaskSplitInfo"/> to <see cref="TaskSplitRequest"/>.
    /// </summary>
    internal class TaskSplitRequestMapper : IMapper<TaskSplitInfo, TaskSplitRequest>
    {
        /// <inheritdoc />
        public TaskSplitRequest Map(TaskSplitInfo taskSplit)
        {
            // WorkDone is read as seconds, so a value of 90 gives a playback duration of one
            // minute thirty.
            var taskSplitRequest = new TaskSplitRequest
            {
                Created = taskSplit.ClientTime,
                GroupTask = taskSplit.GroupTask,
                Statistic = new TaskUpdateStatistic
                {
                    State = TaskState.Held, // Updates the current task in the split to the correct state
                    PlaybackDuration = System.TimeSpan.FromSeconds(taskSplit.Performance.WorkDone),
                    Start = TaskUpdateRequestMapper.ToDateTimeOffset(
                        taskSplit.Performance.Started,
                        System.DateTimeKind.Utc,
                        taskSplit.Performance.SourceTimezone,
                        true).Value,
                    End = TaskUpdateRequestMapper.ToDateTimeOffset(
                        taskSplit.Performance.Ended,
                        System.DateTimeKind.Utc,
                        taskSplit.Performance.SourceTimezone,
                        true).Value
                },
                TaskSplits = new List<TaskSplit>()
            };

            // Entries keep the order of TaskInfos, and an empty TaskInfos still yields an empty
            // list rather than null.
            foreach (var taskInfo in taskSplit.TaskInfos)
            {
                // StartingPosition and Length count tenths of a second, so 25 becomes 2500 ms, or
                // 2.5 s. Null values stay null. A null AttachmentIds becomes an empty list.
                // Workflow is marked auto-assigned exactly when the user did not set it.
                taskSplitRequest.TaskSplits.Add(new TaskSplit
                {
                    Title = taskInfo.Title,
                    WorkflowId = taskInfo.WorkflowId,
                    PriorityId = taskInfo.PriorityId,
                    RequiredBy = taskInfo.RequiredBy == null ? null :
                        TaskUpdateRequestMapper.ToDateTimeOffset(taskInfo.RequiredBy,
                            System.DateTimeKind.Utc,
                            taskSplit.Performance.SourceTimezone,
                            true).Value,
                    Instruction = taskInfo.Instructions,
                    Attachments = taskInfo.AttachmentIds?.ToList() ?? new List<System.Guid>(),
                    AudioOffset = taskInfo.StartingPosition == null ? null : System.TimeSpan.FromMilliseconds((int)taskInfo.StartingPosition * 100),
                    AudioLength = taskInfo.Length == null ? null : System.TimeSpan.FromMilliseconds((int)taskInfo.Length * 100),
                    AutoAssignedProperties = new TaskSplitAutoAssignedProperties
                    {
                        Workflow = !taskInfo.WorkflowSetByUser
                    }
                });
            }

            // The mapper keeps no state, so each call builds a fresh request from its argument
            // alone.
            return taskSplitRequest;
        }
    }
}
