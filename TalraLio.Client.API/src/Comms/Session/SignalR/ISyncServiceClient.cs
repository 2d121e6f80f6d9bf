/*
 * Sync hub client contract: Open, StartSession and StartSync return tasks, StartSync taking
 * version, timestamps, locale and a cancellation token; Closed carries an exception,
 * OnMessageReceived each SyncMessage.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Api.Sync.Contracts.Sync;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    public interface ISyncServiceClient
    {
        event EventHandler<Exception> Closed;
        event EventHandler<SyncMessage> OnMessageReceived;

        Task Open();
        Task<SessionResponse> StartSession();
        Task<ReSyncResponse> StartSync(ClientVersion version, long timestamp, DateTimeOffset? lastFullRefresh, DateTimeOffset lastReSync, int locale, bool localeChanged, CancellationToken cancellationToken);
        Task Stop();
    }
}
