using System;
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>A task deleted on the server: only its id travels. Key 0 TaskGuid.</summary>
    [MessagePackFormatter(typeof(DeletedTaskResponseFormatter))]
    public class DeletedTaskResponse : ITaskResponse
    {
        public DeletedTaskResponse(Guid taskGuid)
        {
            TaskGuid = taskGuid;
        }

        public Guid TaskGuid { get; }
    }
}
