/*
 * Declares a single operation that commits a data-model task synchronously.
 */
namespace TalraLio.Client.API.Replication
{
    using TalraLio.Client.API.Data.Model;

    public interface ITaskUploadProcessor
    {
        void SynchronousCommit(Task task);
    }
}
