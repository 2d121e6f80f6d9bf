/*
 * Start and stop control for housekeeping, with a running flag.
 */
namespace TalraLio.Client.API.HouseKeeping
{
    public interface IHouseKeepingService
    {
        void Start();
        void Stop();

        bool IsRunning { get; }
    }
}
