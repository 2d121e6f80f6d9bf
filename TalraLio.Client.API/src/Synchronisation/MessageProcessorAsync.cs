/*
 * Separates receiving synchronisation traffic from handling it. ProcessMessage and ProcessResponse
 * only enqueue and signal, while one long-running worker started by Start drains the queue in
 * arrival order and passes each item to the wrapped synchronous processor. Callers and the worker
 * share the queue and the wait event. Stop cancels the token, wakes the worker and waits for it to
 * end. If any item fails, ProcessingFailed is raised and everything still queued is dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Data.Model;


namespace TalraLio.Client.API.Synchronisation
{
    internal class MessageProcessorAsync : IMessageProcessorAsync, IMessageProcessor
    {
        private readonly IMessageProcessor _processor;
        private readonly TaskFactory _taskFactory;
        private readonly ICancellationTokenSourceFactory _tokenSourceFactory;
        private readonly IWaitEvent _waitEvent;
        private readonly ConcurrentQueue<Message> _queue;

        private System.Threading.Tasks.Task _task;
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action ProcessingFailed = () => { };

        public MessageProcessorAsync(
            IMessageProcessor processor,
            IWaitEvent waitEvent,
            TaskFactory taskFactory,
            ICancellationTokenSourceFactory tokenSourceFactory)
        {
            if (processor == null)
            {
                throw new ArgumentNullException(nameof(processor));
            }
            if (waitEvent == null)
            {
                throw new ArgumentNullException(nameof(waitEvent));
            }
            if (taskFactory == null)
            {
                throw new ArgumentNullException(nameof(taskFactory));
            }
            if (tokenSourceFactory == null)
            {
                throw new ArgumentNullException(nameof(tokenSourceFactory));
            }

            _processor = processor;
            _waitEvent = waitEvent;
            _taskFactory = taskFactory;
            _tokenSourceFactory = tokenSourceFactory;

            _queue = new ConcurrentQueue<Message>();
        }

        public void ProcessMessage(string xml)
        {
            _queue.Enqueue(new Message { Type = MessageType.Message, Content = xml });
            _waitEvent.Set();
        }

        public void ProcessResponse(long id, string xml)
        {
            _queue.Enqueue(new Message { Id = id, Type = MessageType.Response, Content = xml });
            _waitEvent.Set();
        }

        public void Start()
        {
            // Calling Start while a worker exists does nothing. After Stop has cleared _task,
            // Start creates a new token source and a new worker.
            if (_task == null)
            {
                _tokenSource = _tokenSourceFactory.Create();
                _task = _taskFactory.StartNew(() => ProcessMessages(_tokenSource.Token), TaskCreationOptions.LongRunning);
            }
        }

        public void Stop()
        {
            if (_task == null)
            {
                return;
            }

            // Cancelling alone would leave the worker blocked in WaitOne, so the event is set to
            // wake it and let it reach a cancellation check.
            _tokenSource.Cancel();
            _waitEvent.Set();

            try
            {
                // The worker ends only by throwing OperationCanceledException, which Wait surfaces
                // as an exception. Both expected exception types are swallowed, and _task is
                // cleared even if some other exception escapes.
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
                _task = null;
            }
        }

        private void ProcessMessages(CancellationToken token)
        {
            while (true)
            {
                _waitEvent.WaitOne();

                Message message = null;

                while (_queue.TryDequeue(out message))
                {
                    // Checked before each item, so after Stop any items still queued are left
                    // unprocessed.
                    token.ThrowIfCancellationRequested();

                    try
                    {
                        if (message.Type == MessageType.Message)
                        {
                            _processor.ProcessMessage(message.Content);
                        }
                        else
                        {
                            _processor.ProcessResponse(message.Id, message.Content);
                        }
                    }
                    catch (Exception)
                    {
                        // After the event is raised, every item still queued is dequeued and
                        // discarded, so none of them is handled. The outer loop then goes back to
                        // waiting for new items.
                        ProcessingFailed();

                        while (!_queue.IsEmpty)
                        {
                            Message item = null;
                            _queue.TryDequeue(out item);
                        }
                    }

                }

                // Reached after each drain; if no cancellation was requested, the worker returns
                // to WaitOne.
                token.ThrowIfCancellationRequested();
            }
        }
    }
}
