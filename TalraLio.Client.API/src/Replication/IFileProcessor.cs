using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API.Replication
{
    internal interface IFileProcessor
    {
        /// <summary>
        /// Both calls take the caller's unit of work, so their changes are saved with the caller's
        /// commit.
        /// </summary>
        void ClearFileAction(IUnitOfWork unitOfWork, IEnumerable<TaskFile> files);
        void RemoveFiles(IUnitOfWork unitOfWork, IEnumerable<TaskFile> files);

        /// <summary>Sends the files' pending actions (upload, update, delete) for a task under the hub session.</summary>
        void Process(IEnumerable<TaskFile> taskFiles, System.Guid sessionId, int taskType, System.Threading.CancellationToken cancellationToken);
    }
}
