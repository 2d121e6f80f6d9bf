/*
 * Hands out the hub service instance and lets callers reset or close it.
 */
namespace TalraLio.Client.API.Services.Providers
{
    using Comms.Session;

    public interface IHubServiceProvider
    {
        TalraLio.Services.Common.Interfaces.IHubService GetInstance();
        void Reset();
        void Close();
    }
}
