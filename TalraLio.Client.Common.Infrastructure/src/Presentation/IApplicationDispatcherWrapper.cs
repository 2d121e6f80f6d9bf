namespace TalraLio.Client.Common.Infrastructure.Presentation
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Wrapper around the WPF WindowsDispatcher.
    /// </summary>
    public interface IApplicationDispatcherWrapper
    {
        /// <summary>
        /// Executes the specified delegate synchronously on the thread the Dispatcher is associated with.
        /// </summary>
        /// <param name="action">A delegate to a method that takes no arguments and does not return a value,
        /// which is pushed onto the Dispatcher event queue.
        /// </param>
        void Invoke(Action action);

        /// <summary>
        /// Executes the specified delegate asynchronously on the thread the Dispatcher is associated with.
        /// </summary>
        /// <param name="action">A delegate to a method that takes no arguments and does not return a value,
        /// which is pushed onto the Dispatcher event queue.
        /// </param>
        void BeginInvoke(Action action);

        /// <summary>
        /// Executes the specified delegate asynchronously with the specified priority on the thread the
        /// Dispatcher is associated with.
        /// </summary>
        /// <param name="priority">The priority, relative to the other operations in the Dispatcher event queue.</param>
        /// <param name="action">A delegate to a method that takes no arguments and does not return a value,
        /// which is pushed onto the Dispatcher event queue.</param>
        void BeginInvoke(DispatcherPriority priority, Action action);

        /// <summary>
        /// Determines whether the calling thread is the thread associated with this Dispatcher.
        /// </summary>
        /// <returns>
        /// true if the calling thread is the thread associated with this Dispatcher; otherwise, false.
        /// </returns>
        bool CheckAccess();

        /// <summary>
        /// Invokes a delegate asynchronously on the Dispatcher thread.
        /// </summary>
        /// <typeparam name="TResult">The types of the delegate's result.</typeparam>
        /// <param name="action">The delegate.</param>
        /// <returns>A Task that can be awaited until the operation completes.</returns>
        Task<TResult> InvokeAsync<TResult>(Func<TResult> action);
    }
}
