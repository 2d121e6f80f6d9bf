/*
 * Creates a task view model from an API task and its options.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Models.Helpers
{
    public interface ITaskViewModelFactory
    {
        ITaskViewModel Create(Task task, TaskOptions taskOptions);
    }
}
