/*
 * Turns a set of selected tasks into one unlock tooltip string.
 */
using TalraLio.Client.API.Model;
using System.Collections.Generic;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface IUnlockToolTipHelper
    {
        string GetToolTipForSelectedTasks(IEnumerable<Task> tasks);
    }
}
