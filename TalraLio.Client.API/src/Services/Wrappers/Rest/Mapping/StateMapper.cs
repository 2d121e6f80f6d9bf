using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Rest.Client.Tasks.Models.Task;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Client.API.Services.Wrappers.Rest.Mapping
{
    /// <summary>
    /// Maps legacy dictation state ids to the current task states. Several legacy states collapse
    /// into Active, so this mapping cannot be reversed one-to-one.
    /// </summary>
    public static class StateMapper
    {
        private static readonly Dictionary<Guid, TaskState> ClassicToRest = new Dictionary<Guid, TaskState>
        {
            // Draft
            { NetCommon.PelriRo.DictationState.Draft, TaskState.Draft },
            // Active
            { NetCommon.PelriRo.DictationState.Pending, TaskState.Active },
            { NetCommon.PelriRo.DictationState.InProgress, TaskState.Active },
            { NetCommon.PelriRo.DictationState.Send, TaskState.Active },
            { NetCommon.PelriRo.DictationState.Sent, TaskState.Active },
            // Complete
            { NetCommon.PelriRo.DictationState.Complete, TaskState.Complete },
            // Deleted
            { NetCommon.PelriRo.DictationState.Deleted, TaskState.Deleted },

            { NetCommon.PelriRo.DictationState.Split, TaskState.Split },
            { NetCommon.PelriRo.DictationState.AwaitingSplit, TaskState.AwaitingSplit },
            { NetCommon.PelriRo.DictationState.Archived, TaskState.Archived },
            { NetCommon.PelriRo.DictationState.FailedSplit, TaskState.FailedSplit },
            { NetCommon.PelriRo.DictationState.Merged, TaskState.Merged },
        };

        /// <summary>
        /// Attempts to map the classic <see cref="Model.TaskQueueState"/> to it's rest <see cref="TaskState"/>
        /// equivalent.
        /// </summary>
        /// <param name="classicState">The classic state to map.</param>
        /// <param name="taskState">The mapped equivalent to the channel rest model.</param>
        /// <returns>True if mapping was successful, otherwise false.</returns>
        public static bool TryMapToRest(Guid classicState, out TaskState taskState)
        {
            // Any id not in the table, including Guid.Empty, returns false and the default
            // TaskState.
            return ClassicToRest.TryGetValue(classicState, out taskState);
        }

        /// <summary>
        /// Maps the classic <see cref="Model.TaskQueueState"/> to it's rest <see cref="TaskState"/>
        /// equivalent. If the mapping fails, then an exception is thrown.
        /// </summary>
        /// <param name="classicState">The classic state to map.</param>
        /// <returns>The corresponding rest <see cref="TaskState"/> equivalent.</returns>
        /// <exception cref="ArgumentException"></exception>
        public static TaskState MapToRest(this Guid classicState)
        {
            if (TryMapToRest(classicState, out var state))
            {
                return state;
            }

            // Unknown ids throw rather than defaulting, so callers that can tolerate an unmapped
            // state should use TryMapToRest.
            throw new ArgumentException($"Unknown state: {classicState}", nameof(classicState));
        }
    }
}
