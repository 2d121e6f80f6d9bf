/*
 * Supplies the sync service URL as a string.
 */
namespace TalraLio.Client.API.Comms.Session.SignalR
{
    public interface ISyncUrlProvider
    {
        string GetSyncUrl();
    }
}
