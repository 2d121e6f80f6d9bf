/*
 * Per-entity upload callbacks for committable models: apply a job's update, report an error or a
 * commit, and judge whether an error code is fatal.
 */
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Core;

namespace TalraLio.Client.API.Replication
{
    internal interface IUploadProcessor<in T> where T : class, ICommittable, IModel
    {
        void Update(T entity, Job job);
        void NotifyError(T entity, ErrorCode errorCode);
        void NotifyCommit(T entity);
        bool IsErrorFatal(ErrorCode errorCode);
    }
}
