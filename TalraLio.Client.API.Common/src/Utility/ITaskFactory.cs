/*
 * Starts actions as wrapped tasks with a cancellation token, optionally with creation options and
 * a chosen scheduler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Utility
{
    public interface ITaskFactory
    {
        ITaskWrapper StartNew(Action action, CancellationToken cancellationToken);
        ITaskWrapper StartNew(Action action, CancellationToken cancellationToken, TaskCreationOptions taskCreationOptions, TaskScheduler taskScheduler);
    }
}
