/*
 * Starts actions through one default TaskFactory and hands each started task back wrapped in a
 * TaskWrapper, so callers see only the wrapper interface.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Utility;

public class TaskFactoryEx : ITaskFactory
{
    private readonly TaskFactory _taskFactory;

    public TaskFactoryEx()
    {
        _taskFactory = new TaskFactory();
    }

    public ITaskWrapper StartNew(Action action, CancellationToken cancellationToken)
    {
        return new TaskWrapper(_taskFactory.StartNew(action, cancellationToken));
    }

    public ITaskWrapper StartNew(
        Action action,
        CancellationToken cancellationToken,
        TaskCreationOptions taskCreationOptions,
        TaskScheduler taskScheduler)
    {
        // Passes the options and scheduler through unchanged, while the shorter overload uses the
        // factory's defaults.
        return new TaskWrapper(_taskFactory.StartNew(action, cancellationToken, taskCreationOptions, taskScheduler));
    }
}
