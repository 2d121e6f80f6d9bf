using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// A change pushed by the server. Id orders the messages of a session. Keys: 0 Id, 1 Header, 2 Data.
    /// </summary>
    [MessagePackFormatter(typeof(SyncMessageFormatter))]
    public class SyncMessage
    {
        public ulong Id { get; set; }
        public SyncHeader Header { get; set; }
        public SyncData Data { get; set; }
    }
}
