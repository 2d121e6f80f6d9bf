namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using System.Threading.Tasks;

    /// <summary>
    /// Exposes methods to allow for the preloading of the client.
    /// </summary>
    public interface IPreloader
    {
        /// <summary>
        /// Kicks off all preloading tasks and exits once they are complete or the process times out.
        /// </summary>
        Task<bool> StartPreloading();

        /// <summary>
        /// Asks the running preload to stop early, so StartPreloading can finish before all of its
        /// tasks complete.
        /// </summary>
        void CancelPreloading();
    }
}
