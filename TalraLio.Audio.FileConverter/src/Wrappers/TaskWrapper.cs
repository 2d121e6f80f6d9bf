using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace TalraLio.Audio.FileConverter.Wrappers
{
    /// <summary>
    /// This class wraps the SDK <see cref="System.Threading.Tasks.Task"/> class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class TaskWrapper : ITaskWrapper
    {
        /// <summary>
        /// Queues the specified work for execution as a <see cref="System.Threading.Tasks.Task"/> and returns a handle to that work.
        /// </summary>
        /// <param name="action">The work to execute asynchronously.</param>
        /// <returns>A task that represents the work queued to execute in the ThreadPool.</returns>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="action"/> parameter is null.</exception>
        public Task Run(Action action)
        {
            // Behaves exactly as Task.Run. It lets code that depends on ITaskWrapper be given
            // another implementation.
            return Task.Run(action);
        }
    }
}
