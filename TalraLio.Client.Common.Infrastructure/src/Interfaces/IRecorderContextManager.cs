namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using System;

    /// <summary>
    /// Manages contextual changes to the recorder.
    /// </summary>
    public interface IRecorderContextManager
    {
        /// <summary>
        /// Events are listed in the order a context change is expected to go through: requested,
        /// pre-changing, changing, then changed. Handlers that depend on one another should
        /// subscribe to the matching stage.
        /// </summary>
        event EventHandler<ContextChangeEventArgs> ContextChangeRequested;

        event EventHandler<ContextChangeEventArgs> PreContextChanging;

        event EventHandler<ContextChangeEventArgs> ContextChanging;

        event EventHandler<ContextChangeEventArgs> ContextChanged;

        /// <summary>
        /// The current <see cref="RecorderContext"/> that the manager is in.
        /// </summary>
        RecorderContext CurrentContext { get; }

        /// <summary>
        /// Registers a view with the manager.
        /// </summary>
        void Register(IRecorderLayoutView recorderView);

        /// <summary>
        /// Unregisters a view with the manager.
        /// </summary>
        void Unregister(IRecorderLayoutView recorderView);
    }
}
