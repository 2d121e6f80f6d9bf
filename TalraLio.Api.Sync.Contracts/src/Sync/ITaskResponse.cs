using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// A task in a sync message: union key 0 is <see cref="TaskResponse"/>, 1 is <see cref="DeletedTaskResponse"/>.
    /// </summary>
    [MessagePackFormatter(typeof(ITaskResponseFormatter))]
    public interface ITaskResponse
    {
    }
}
