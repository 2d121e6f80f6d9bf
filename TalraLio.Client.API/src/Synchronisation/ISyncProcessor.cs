using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Logging.Extensions;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Synchronisation.SignalR;
using static System.Threading.Tasks.TaskCreationOptions;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="SyncProcessor"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ISyncProcessor
    {
        event EventHandler ProcessingFailed;
        void ProcessResync(ReSyncMessage reSyncMessage, UserInfo userInfo);
        void QueueSync(SyncMessage syncMessage);
        void Stop();
    }
}
