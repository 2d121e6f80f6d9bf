using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>The server refused the resync. Keys: 0 ErrorMessage, 1 ErrorCode.</summary>
    [MessagePackFormatter(typeof(ReSyncErrorFormatter))]
    public class ReSyncError : IReSyncMessage
    {
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
    }
}
