/*
 * Exposes four events that bracket updates and synchronisation: the update events carry an
 * UpdatePayload, and the sync events carry an int timestamp.
 */
using TalraLio.Client.API.Data.Events;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IUpdateInformationService : IClientService
    {
        event UpdateStartedHandler UpdateStarted;
        
        event UpdateCompleteHandler UpdateComplete;

        event SyncCompletedHandler SyncCompleted;

        event SyncStartedHandler SyncStarted;
    }
}
