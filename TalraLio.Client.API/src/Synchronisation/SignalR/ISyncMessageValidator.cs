using System;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Logging;
using TalraLio.Api.Sync.Contracts.Sync;

namespace TalraLio.Client.API.Synchronisation.SignalR
{
    /// <summary>
    /// The public surface of <see cref="SyncMessageValidator"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ISyncMessageValidator
    {
        void ValidateSyncData(SyncData syncData, UserInfo userInfo);
        void ValidateSyncHeader(SyncHeader syncHeader, UserInfo userInfo);
        void ValidateSyncHeader(ReSyncHeader reSyncHeader, UserInfo userInfo);
    }
}
