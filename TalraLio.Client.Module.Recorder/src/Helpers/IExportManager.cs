/*
 * Exports an API task asynchronously. The parameter is fully qualified so it does not clash with
 * System.Threading.Tasks.Task.
 */
using System.Threading.Tasks;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IExportManager
    {
        Task Export(TalraLio.Client.API.Model.Task task);
    }
}
