using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>The data of a resync. Keys: 0 Header, 1 Data.</summary>
    [MessagePackFormatter(typeof(ReSyncMessageFormatter))]
    public class ReSyncMessage : IReSyncMessage
    {
        public ReSyncHeader Header { get; set; }
        public SyncData Data { get; set; }
    }
}
