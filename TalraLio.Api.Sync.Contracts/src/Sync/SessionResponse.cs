using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>The answer to StartSession. Key 0 ConnectionId.</summary>
    [MessagePackFormatter(typeof(SessionResponseFormatter))]
    public class SessionResponse
    {
        public string ConnectionId { get; set; }
    }
}
