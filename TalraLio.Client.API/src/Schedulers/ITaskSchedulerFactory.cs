/*
 * Creates STA task schedulers, with one thread unless numThreads says otherwise.
 */
using System.Threading.Tasks;

namespace TalraLio.Client.API.Schedulers
{
    public interface ITaskSchedulerFactory
    {
        TaskScheduler CreateStaTaskScheduler(int numThreads = 1);
    }
}
