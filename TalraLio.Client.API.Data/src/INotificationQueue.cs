using TalraLio.Client.API.Data.Events;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Sends notifications from queued updates on a background task.
    /// </summary>
    internal interface INotificationQueue
    {
        /// <summary>
        /// Queues a <see cref="TransactionalUpdate"/> of notifications to be sent out after the <see cref="TransactionalUpdate"/> is saved.
        /// </summary>
        /// <param name="update">The <see cref="TransactionalUpdate"/> of notifications.</param>
        void Queue(ITransactionalUpdate update);

        /// <summary>
        /// Cancels and waits of of the background queueing task to end.
        /// </summary>
        void Stop();

        /// <summary>
        /// Starts up the background queueing task.
        /// </summary>
        void Start();
    }
}
