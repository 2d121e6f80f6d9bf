/*
 * Builds the tooltip explaining why the selected tasks cannot be split. It returns the first
 * reason found, or an empty string when splitting is allowed or the selection is null or empty.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Extensions;
using TalraLio.Client.Module.TaskList.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class SplitToolTipHelper : ISplitToolTipHelper
    {
        private readonly ISession _session;

        public SplitToolTipHelper(ISession session)
        {
            _session = session ?? throw new ArgumentNullException("session");
        }

        public string GetToolTipForSelectedTasks(IEnumerable<Task> tasks)
        {
            if (tasks != null)
            {
                // The checks run in order and the first match wins: group task, disallowed status,
                // triage, then confidential audio.
                if (tasks.Count() == 1)
                {
                    Task task = tasks.Single();
                    if (task.TaskType == Client.API.Services.Tasks.TaskType.Group)
                    {
                        return Resources.GroupTasksCantBeSplit;
                    }
                    Guid? state = task.Status?.Id;

                    // A task with no status skips the status check. Otherwise only Pending,
                    // FailedSplit, or in-progress tasks locked by the current user pass.
                    if (state != null)
                    {
                        if (state != NetCommon.PelriRo.DictationState.Pending && state != NetCommon.PelriRo.DictationState.FailedSplit && !VerifyLockedTask(task))
                        {
                            return Resources.TaskCannotBeSplit;
                        }
                    }
                    if (task.IsTriage())
                    {
                        return Resources.TriageTaskCannotBeSplit;
                    }
                    if (task.Confidential)
                    {
                        return Resources.PasswordProtectedAudioCannotBeSplit;
                    }
                }
                else if (tasks.Count() > 1)
                {
                    // Any selection of two or more tasks is rejected outright.
                    return Resources.OnlyOneTaskCanBeSplitAtATime;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when the task is InProgress and LockedBy equals the session's user.
        /// For example, an InProgress task that is locked by another user, or not locked at all,
        /// returns false.
        /// </summary>
        private bool VerifyLockedTask(Task task)
        {
            bool verification;
            if (task.Status.Id == NetCommon.PelriRo.DictationState.InProgress)
            {
                if (task.LockedBy.HasValue)
                {
                    verification = task.LockedBy.Value.Equals(_session.UserId);
                }
                else
                {
                    verification = false;
                }
            }
            else
            {
                verification = false;
            }

            return verification;
        }
    }

}
