/*
 * Thin instance wrappers over Task.Run, Task.WhenAll and Task.ContinueWith. Code that depends on
 * ITaskFactory can be given a subclass that overrides these virtual methods instead.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.AddIns.Common.Wrappers;

namespace TalraLio.Client.AddIns.Common
{
    public interface ITaskFactory
    {
        Task<T> Run<T>(Func<T> action);
        Task<T[]> WhenAll<T>(params Task<T>[] tasks);
        Task ContinueWith<T>(Task<T> task, Action<Task<T>> continuationAction);
    }

    public class TaskFactory : ITaskFactory
    {
        public virtual Task<T> Run<T>(Func<T> action)
        {
            return Task.Run(action);
        }

        public virtual Task<T[]> WhenAll<T>(params Task<T>[] tasks)
        {
            return Task.WhenAll(tasks);
        }

        public virtual Task ContinueWith<T>(Task<T> task, Action<Task<T>> continuationAction)
        {
            // The continuation runs whether the task completes, faults or is cancelled.
            return task.ContinueWith(continuationAction);
        }
    }
}
