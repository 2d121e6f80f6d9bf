/*
 * A single long-running worker drains a blocking collection, calling Commit on each update in the
 * order added. Start, Queue and Stop share the collection, token source and worker under one lock.
 * Start does nothing while a worker exists. Stop cancels and waits, so updates still waiting are
 * not committed, and the next Start begins with a new collection.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Sends the notifications of saved sync updates in the order they were saved, one update at a
    /// time, on a background task (so the sync unit of work does not wait for the listeners). The
    /// task starts with <see cref="Start"/>, or with the first update queued.
    /// </summary>
    internal class NotificationQueue : INotificationQueue
    {
        private readonly ILogger _logger;
        private readonly object _gate = new object();
        private BlockingCollection<ITransactionalUpdate> _updates;
        private CancellationTokenSource _cancellation;
        private Task _worker;

        public NotificationQueue(ILogger logger)
        {
            _logger = logger;
        }

        public void Queue(ITransactionalUpdate update)
        {
            if (update == null) throw new ArgumentNullException(nameof(update));

            Start();
            lock (_gate)
            {
                _updates.Add(update);
            }
        }

        public void Start()
        {
            lock (_gate)
            {
                if (_worker != null) return;

                _updates = new BlockingCollection<ITransactionalUpdate>();
                _cancellation = new CancellationTokenSource();
                // Copied to locals so the worker keeps the collection and token it started with
                // after a later Start replaces the fields.
                var updates = _updates;
                var token = _cancellation.Token;
                _worker = Task.Factory.StartNew(() => Run(updates, token), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
        }

        public void Stop()
        {
            Task worker;
            lock (_gate)
            {
                if (_worker == null) return;
                _cancellation.Cancel();
                worker = _worker;
                _worker = null;
            }

            try
            {
                // Waited outside the lock so Queue and Start are not held while a commit finishes;
                // a task cancelled before it ran faults the wait with AggregateException.
                worker.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        private void Run(BlockingCollection<ITransactionalUpdate> updates, CancellationToken token)
        {
            try
            {
                foreach (var update in updates.GetConsumingEnumerable(token))
                {
                    try
                    {
                        update.Commit();
                    }
                    catch (Exception ex)
                    {
                        // One failing update is logged and skipped so later updates are still
                        // sent; the logger may be null here.
                        _logger?.Error(ex, "Sending the notifications of a sync update failed");
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
