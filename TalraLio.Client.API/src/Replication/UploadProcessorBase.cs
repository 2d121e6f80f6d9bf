using System;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Core;

namespace TalraLio.Client.API.Replication
{
    /// <summary>
    /// Base of the processors that upload a committable entity for a job and report the outcome.
    /// </summary>
    internal abstract class UploadProcessorBase<T> : IUploadProcessor<T> where T : class, ICommittable, IModel
    {
        protected readonly ILogger Logger;

        protected UploadProcessorBase(ILogger logger)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public abstract void Update(T entity, Job job);

        /// <summary>
        /// The failure of an upload step as the client's ApiException (logged with the message):
        /// an ApiException passes through, service faults and communication errors get their codes.
        /// </summary>
        protected ApiException ConvertToApiException(Exception exception, string message)
        {
            return exception.ToApiException(message, Logger);
        }

        public abstract void NotifyError(T entity, ErrorCode errorCode);

        public abstract void NotifyCommit(T entity);

        /// <summary>
        /// Errors of the connection or the server's load pass and the job is tried again; every
        /// other error (the entity or the request is wrong) stops the retries.
        /// </summary>
        public virtual bool IsErrorFatal(ErrorCode errorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.ServerUnavailable:
                case ErrorCode.SqlTimeoutError:
                case ErrorCode.SqlDeadlockError:
                case ErrorCode.CommunicationFailure:
                case ErrorCode.STSUnavailable:
                    return false;
                default:
                    return true;
            }
        }
    }
}
