using System;
using System.Collections.Generic;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="OrderedMessageBuffer"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IOrderedMessageBuffer
    {
        void Add(SyncMessage message);
        int Count { get; }
        bool TryTakeNext(out SyncMessage message);
        void Reset();
    }
}
