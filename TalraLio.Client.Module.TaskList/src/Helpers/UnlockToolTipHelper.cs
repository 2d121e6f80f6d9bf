/*
 * Returns the tooltip explaining why unlock is unavailable, flagging split tasks that are
 * AwaitingSplit while still locked; any other selection yields an empty string.
 */
using TalraLio.Client.API.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class UnlockToolTipHelper : IUnlockToolTipHelper
    {
        public string GetToolTipForSelectedTasks(IEnumerable<Task> tasks)
        {
            if (tasks != null)
            {
                // A single task is flagged only when it is a Split task, its status is
                // AwaitingSplit and LockedBy is set.
                if (tasks.Count() == 1)
                {
                    Task task = tasks.Single();
                    if (task.TaskType == Client.API.Services.Tasks.TaskType.Split)
                    {
                        Guid? state = task.Status?.Id;

                        if (state != null)
                        {
                            if (state == NetCommon.PelriRo.DictationState.AwaitingSplit && task.LockedBy != null)
                            {
                                return Properties.Resources.TaskSplitCannotBeUnlocked;
                            }
                        }
                    }
                }
                if (tasks.Count() > 1)
                {
                    // With several tasks, every one must meet the same three conditions; one task
                    // that does not match clears the tooltip.
                    if (tasks.All(x => x.TaskType == Client.API.Services.Tasks.TaskType.Split && x.Status?.Id == NetCommon.PelriRo.DictationState.AwaitingSplit && x.LockedBy != null))
                    {
                        return Properties.Resources.TasksSplitCannotBeUnlocked;
                    }
                }
            }
            return string.Empty;
        }
    }
}
