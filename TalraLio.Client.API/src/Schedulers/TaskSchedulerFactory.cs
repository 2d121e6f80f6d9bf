/*
 * Creates StaTaskScheduler instances with the caller's thread count, for code that depends on
 * ITaskSchedulerFactory.
 */
namespace TalraLio.Client.API.Schedulers
{
    using System.Threading.Tasks;

    public class TaskSchedulerFactory : ITaskSchedulerFactory
    {
        public TaskScheduler CreateStaTaskScheduler(int numThreads)
        {
            return new StaTaskScheduler(numThreads);
        }
    }
}
