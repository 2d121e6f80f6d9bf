/*
 * Processes one resync synchronously, then starts a single long-running background loop that
 * drains an ordered buffer of queued sync messages through the data worker. QueueSync only adds to
 * the buffer and signals, so messages queued before the resync stay buffered until the loop
 * starts. A failed message or a stalled buffer ends the loop and raises ProcessingFailed. Stop
 * must then be called, since only Stop clears the task, the buffer and the resync flag so that
 * another resync can run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Logging.Extensions;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Synchronisation.SignalR;
using static System.Threading.Tasks.TaskCreationOptions;

// Suppress potential race condition over the use of _task within Start/Stop.
// This is acceptable because the interface is protected via a lock.
#pragma warning disable S3168 

namespace TalraLio.Client.API.Synchronisation
{
    internal class SyncProcessor : ISyncProcessor
    {
        public event EventHandler ProcessingFailed;

        private static readonly TimeSpan DefaultPendingMessageTimeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Guards the resync flag and the start of the loop; _stopLock separately lets only one
        /// Stop run at a time.
        /// </summary>
        private readonly object _lock = new object();
        private readonly object _stopLock = new object();
        private readonly ISyncDataWorker _syncDataWorker;
        private readonly ITaskFactoryWrapper _taskFactory;
        private readonly ICancellationTokenSourceFactory _tokenSourceFactory;
        private readonly ILogger _logger;
        private readonly IWaitEvent _waitEvent;
        private readonly IOrderedMessageBuffer _messageBuffer;
        private readonly Func<ClientSettings> _getClientSettings;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private System.Threading.Tasks.Task _task;
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Set only after a resync succeeds and cleared only by Stop. A failed resync can therefore
        /// be retried, but a second successful one is refused.
        /// </summary>
        private bool _reSyncCompleted;

        public SyncProcessor(ISyncDataWorker syncDataWorker, IOrderedMessageBuffer orderedMessageBuffer,
            IWaitEvent waitEvent, ITaskFactoryWrapper taskFactory, ICancellationTokenSourceFactory tokenSourceFactory,
            ILogger logger,
            Func<ClientSettings> getClientSettings,
            IDateTimeWrapper dateTimeWrapper)
        {
            _syncDataWorker = syncDataWorker ?? throw new ArgumentNullException(nameof(syncDataWorker));
            _messageBuffer = orderedMessageBuffer ?? throw new ArgumentNullException(nameof(orderedMessageBuffer));
            _waitEvent = waitEvent ?? throw new ArgumentNullException(nameof(waitEvent));
            _taskFactory = taskFactory ?? throw new ArgumentNullException(nameof(taskFactory));
            _tokenSourceFactory = tokenSourceFactory ?? throw new ArgumentNullException(nameof(tokenSourceFactory));
            _logger = logger?.ForContext(typeof(SyncProcessor)) ?? throw new ArgumentNullException(nameof(logger));
            _getClientSettings = getClientSettings ?? throw new ArgumentNullException(nameof(getClientSettings));
            _dateTimeWrapper = dateTimeWrapper ?? throw new ArgumentNullException(nameof(dateTimeWrapper));
        }

        public void ProcessResync(ReSyncMessage reSyncMessage, UserInfo userInfo)
        {
            lock (_lock)
            {
                if (_reSyncCompleted)
                {
                    throw new InvalidOperationException(
                        "A resync has already been processed, the state must be reset before processing another resync.");
                }

                // The resync runs while _lock is held, so a concurrent Stop waits for it to finish
                // before checking for a loop.
                _syncDataWorker.ProcessResyncMessage(reSyncMessage, userInfo);
                _reSyncCompleted = true;
                Start(userInfo);
            }
        }

        public void QueueSync(SyncMessage syncMessage)
        {
            // Does not take _lock. Ordering is left to the buffer's TryTakeNext, and the signal
            // wakes a waiting loop at once instead of after its timeout.
            _messageBuffer.Add(syncMessage);
            _waitEvent.Set();
        }

        private void Start(UserInfo userInfo)
        {
            // After a loop ends on failure, _task stays set until Stop, so no second loop starts.
            if (_task == null)
            {
                _tokenSource = _tokenSourceFactory.Create();
                _task = _taskFactory.StartNew(() => ProcessMessages(_tokenSource.Token, userInfo), LongRunning);
            }
        }

        /// <summary>
        /// Stop takes the lock only to check whether a loop exists. Cancel, wait and reset run
        /// outside it, so the processing loop is never blocked by the lock; _stopLock lets one
        /// Stop at a time run, so a second Stop waits and then finds no loop.
        /// </summary>
        public void Stop()
        {
            lock (_stopLock)
            {
                lock (_lock)
                {
                    if (_task == null)
                    {
                        // Even with no loop, the buffer and resync flag are reset, so queued
                        // messages are dropped and another resync is allowed.
                        _messageBuffer.Reset();
                        _reSyncCompleted = false;
                        return;
                    }
                }

                _tokenSource.Cancel();

                // ensure if we are waiting for the next message we process it and exit.
                _waitEvent.Set();

                try
                {
                    // wait for all outstanding messages to process
                    _task.Wait();
                }
                catch (OperationCanceledException)
                {
                }
                catch (AggregateException)
                {
                }
                finally
                {
                    // Runs whether the loop ended by cancellation, by its own failure return or
                    // with a fault, leaving the processor ready for another resync.
                    _messageBuffer.Reset();
                    _task = null;
                    _tokenSource?.Dispose();
                    _tokenSource = null;
                    _reSyncCompleted = false;
                }
            }
        }

        private void ProcessMessages(CancellationToken token, UserInfo userInfo)
        {
            // Read once per loop run, so a settings change takes effect only after Stop and a new
            // resync.
            var timeout = GetMessageTimeout();
            DateTime? lastMessageTime = null;
            
            while (true)
            {
                // Waits only for what is left of the timeout since the last processed message.
                // With a 60 s timeout and a message 45 s ago it waits 15 s; a message 70 s ago
                // gives -10 s, which is clamped to zero. With no stall being timed it waits the
                // full timeout.
                var remainingTime = lastMessageTime.HasValue ? timeout - (_dateTimeWrapper.UtcNow - lastMessageTime.Value) : timeout; 
                // If no time remaining just check for another message without blocking.
                remainingTime = remainingTime < TimeSpan.Zero ? TimeSpan.Zero : remainingTime; 
                _waitEvent.WaitOne(remainingTime);
                
                // Outside the try, so a cancellation seen here ends the task directly instead of
                // being treated as a failure.
                token.ThrowIfCancellationRequested();

                try
                {
                    // Drains every message the buffer releases now, checking cancellation before
                    // each one.
                    while (_messageBuffer.TryTakeNext(out var message))
                    {
                        token.ThrowIfCancellationRequested();
                        _syncDataWorker.ProcessSyncMessage(message, userInfo);
                        lastMessageTime = _dateTimeWrapper.UtcNow;
                    }

                    // Messages still counted but not released mean the buffer is stalled; an empty
                    // buffer clears the stall timer.
                    if (_messageBuffer.Count == 0)
                    {
                        lastMessageTime = null;
                    }
                    else
                    {
                        var now = _dateTimeWrapper.UtcNow;
                        // The stall is timed from the last processed message, or from now if none
                        // was processed. With a 60 s timeout, a stall first seen at t=0 throws on
                        // the first check at or after t=60.
                        lastMessageTime = lastMessageTime ?? now;
                        if (now - lastMessageTime.Value >= timeout)
                        {
                            throw new TimeoutException($"No sync message was processed within the configured timeout of {timeout}.");
                        }
                    }
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    // expected, request to stop processing
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other exception ends the loop, including the stall TimeoutException or
                    // an OperationCanceledException not caused by this token. The token is
                    // cancelled, ProcessingFailed is raised through BeginInvoke without waiting
                    // for handlers, and the task then completes normally.
                    _logger.Error(ex, "Exception thrown processing sync message.");
        
                    // Stop processing as one of the messages has failed to process.
                    _tokenSource.Cancel();
                    ProcessingFailed?.BeginInvoke(this, new EventArgs(), null, null);
                    return;
                }
            }
        }
        
        private TimeSpan GetMessageTimeout()
        {
            try
            {
                var clientSettings = _getClientSettings.Invoke();
                // Accepts a value from 1 second to 1 hour inclusive. A value of 500 ms or 2 hours
                // is logged and replaced by the 60 second default. Null settings fall back to the
                // default without a log, and an exception from the settings delegate is logged as
                // a warning.
                if (clientSettings != null
                    && (clientSettings.SyncMessageBufferTimeout >= TimeSpan.FromSeconds(1)
                        && clientSettings.SyncMessageBufferTimeout <= TimeSpan.FromHours(1)))
                {
                    return clientSettings.SyncMessageBufferTimeout;
                }
                
                if (clientSettings != null)
                {
                    _logger.Info($"Invalid {nameof(clientSettings.SyncMessageBufferTimeout)} value {clientSettings.SyncMessageBufferTimeout}. Using default {DefaultPendingMessageTimeout}.");
                }
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Failed to load Client settings. Using default sync message buffer timeout.");
            }

            return DefaultPendingMessageTimeout;
        }
    }
}
