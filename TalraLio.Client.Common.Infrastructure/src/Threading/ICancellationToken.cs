namespace TalraLio.Client.Common.Infrastructure.Threading
{
    using System;
    using System.Threading;

    /// <summary>
    /// Defines wrapper interface that allows execution to be cooperatively cancelled.
    /// </summary>
    public interface ICancellationToken : IDisposable
    {
        /// <summary>
        /// Gets the <see cref="System.Threading.CancellationToken"/> associated with this instance to the thread. 
        /// </summary>
        CancellationToken Token { get; }

        /// <summary>
        /// Cancels the operation being cooperatively cancelled by the contained token.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Throws an exception if cancellation has been requested.
        /// </summary>
        void ThrowIfCancellationRequested();

        /// <summary>
        /// True if cancellation has been requested, otherwise False.
        /// </summary>
        bool IsCancellationRequested { get; }

        /// <summary>
        /// True if disposed, otherwise False.
        /// </summary>
        bool IsDisposed { get; }
    }
}
