using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// The answer carried by StartSync: union key 0 is <see cref="ReSyncMessage"/>, 1 is <see cref="ReSyncError"/>.
    /// </summary>
    [MessagePackFormatter(typeof(IReSyncMessageFormatter))]
    public interface IReSyncMessage
    {
    }
}
