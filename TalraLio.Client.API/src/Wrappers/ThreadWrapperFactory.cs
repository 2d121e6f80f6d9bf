/*
 * Creates a new, unstarted ThreadWrapper on each Create call.
 */
namespace TalraLio.Client.API.Wrappers
{
    public class ThreadWrapperFactory : IThreadWrapperFactory
    {
        public IThreadWrapper Create()
        {
            return new ThreadWrapper();
        }
    }
}
