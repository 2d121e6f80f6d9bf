/*
 * Wraps one task model in an ITaskViewModel, the type the task grid lists.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface ITaskViewModelFactory
    {
        ITaskViewModel Create(Task task);
    }
}
