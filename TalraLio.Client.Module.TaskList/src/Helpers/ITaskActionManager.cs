/*
 * Applies an action helper to one task or many; the overloads differ in what they return: a
 * nullable error code per task, one shared code, or a list of API exceptions.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Core;
using System.Collections.Generic;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface ITaskActionManager
    {
        IDictionary<Task, ErrorCode?> ActionTasks(IList<Task> tasks, IActionHelper actionHelper);
        ErrorCode? ActionTasks(IList<Task> tasks, IMultiActionHelper actionHelper);
        IList<API.ApiException> ActionTasksEx(IList<Task> tasks, IActionHelper actionHelper);
        ErrorCode? ActionTask(Task task, IActionHelper actionHelper);
    }
}
