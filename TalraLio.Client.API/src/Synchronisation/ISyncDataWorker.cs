using System;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.SignalR;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="SyncDataWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ISyncDataWorker
    {
        void ProcessResyncMessage(ReSyncMessage message, UserInfo userInfo);
        void ProcessSyncMessage(SyncMessage message, UserInfo userInfo);
    }
}
