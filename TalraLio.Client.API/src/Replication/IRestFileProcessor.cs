/*
 * Adds a Process overload without the session id that IFileProcessor's Process requires.
 */
using System.Collections.Generic;
using System.Threading;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Replication
{
    internal interface IRestFileProcessor : IFileProcessor
    {
        void Process(IEnumerable<TaskFile> taskFiles, int taskType, CancellationToken cancellationToken);
    }
}
