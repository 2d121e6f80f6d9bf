/*
 * Wraps a task so that callers can wait on it or dispose it through an interface.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Utility;

public class TaskWrapper : ITaskWrapper
{
    private readonly Task _task;

    public TaskWrapper(Task task)
    {
        _task = task;
    }

    /// <summary>
    /// Ignores the wrapped task and returns a wrapper around a new delay task.
    /// </summary>
    public ITaskWrapper Delay(TimeSpan timeSpan, CancellationToken cancellationToken)
    {
        return new TaskWrapper(Task.Delay(timeSpan, cancellationToken));
    }

    public void Dispose()
    {
        _task.Dispose();
    }

    public void Wait()
    {
        _task.Wait();
    }
}
