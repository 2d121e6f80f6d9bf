using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>The answer to StartSync. Key 0 Message: a <see cref="ReSyncMessage"/> or a <see cref="ReSyncError"/>.</summary>
    [MessagePackFormatter(typeof(ReSyncResponseFormatter))]
    public class ReSyncResponse
    {
        public IReSyncMessage Message { get; set; }

        /// <summary>True when the server answered with resync data rather than an error.</summary>
        public bool IsSuccess() => Message is ReSyncMessage;
    }
}
