/*
 * Returns the tooltip explaining why recall is unavailable. A single task whose status is neither
 * Pending nor FailedSplit, including one with no status, gets one message. Several tasks get
 * another message only when none of them is Pending or FailedSplit. Null, empty or mixed
 * selections yield an empty string.
 */
using TalraLio.Client.API.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class RecallToolTipHelper : IRecallToolTipHelper
    {
        public string GetToolTipForSelectedTasks(IEnumerable<Task> tasks)
        {
            if (tasks != null)
            {
                if (tasks.Count() == 1)
                {
                    Guid? state = tasks.Single().Status?.Id;
                    if (state != NetCommon.PelriRo.DictationState.Pending && state != NetCommon.PelriRo.DictationState.FailedSplit)
                    {
                        return Properties.Resources.TaskCannotBeRecalled;
                    }
                }
                if (tasks.Count() > 1)
                {
                    if (tasks.All(x => x.Status?.Id != NetCommon.PelriRo.DictationState.Pending && x.Status?.Id != NetCommon.PelriRo.DictationState.FailedSplit))
                    {
                        return Properties.Resources.TasksCannotBeRecalled;
                    }
                }
            }
            return string.Empty;
        }
    }
}
