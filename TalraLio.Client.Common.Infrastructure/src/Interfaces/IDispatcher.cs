using System;
using System.Windows.Threading;

namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// A thread's dispatcher: runs work on its thread, pumps it, shuts it down.
    /// </summary>
    public interface IDispatcher
    {
        void Invoke(Action action);

        DispatcherOperation InvokeAsync(Action action);

        DispatcherOperation InvokeAsync(Action action, DispatcherPriority priority);

        bool CheckAccess();

        /// <summary>
        /// Pumps this dispatcher's queue on the calling thread until it is shut down.
        /// </summary>
        void Run();

        void Shutdown();
    }

    /// <summary>
    /// Hands out the dispatcher of the calling thread.
    /// </summary>
    public interface IDispatcherProvider
    {
        IDispatcher GetDispatcher();
    }
}
