/*
 * Looks up an API task model by an id given as a string.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Module.Tasks.Providers
{
    public interface ITaskProvider
    {
        Task GetTask(string taskId);
    }
}
