/*
 * Builds an IStatusViewModel from a single task model.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface IStatusViewModelFactory
    {
        IStatusViewModel Create(Task task);
    }
}
