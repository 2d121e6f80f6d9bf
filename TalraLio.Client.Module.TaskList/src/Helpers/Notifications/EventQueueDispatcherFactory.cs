/*
 * Publishes pub-sub payloads one at a time. The first is published immediately, and later ones
 * queue until the consumer calls TryDequeue.
 */
using System.Collections.Concurrent;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    public class EventQueueDispatcherFactory : IEventQueueDispatcherFactory
    {
        public IEventQueueDispatcher<TPayload> Create<TPayload>(PubSubEvent<TPayload> @event)
        {
            return new EventQueueDispatcher<TPayload>(@event);
        }
    }


    public class EventQueueDispatcher<TPayload>: IEventQueueDispatcher<TPayload>
    {
        private readonly PubSubEvent<TPayload> _event;
        private readonly ConcurrentQueue<TPayload> _queue;

        private bool _isBusy;

        public EventQueueDispatcher(PubSubEvent<TPayload> @event)
        {
            _event = @event;
            _queue = new ConcurrentQueue<TPayload>();
        }

        public void PublishOrEnqueue(TPayload payload)
        {
            if (_isBusy == false)
            {
                _isBusy = true;

                _event.Publish(payload);


            }
            else
            {
                _queue.Enqueue(payload);
            }
        }

        /// <summary>
        /// Must be called once per handled payload. For example, with A published and B and C
        /// queued, three calls publish B, publish C, then clear _isBusy so the next payload
        /// publishes directly.
        /// </summary>
        public void TryDequeue()
        {
            if (_queue.TryDequeue(out var payload))
            {
                _event.Publish(payload);
            }
            else
            {
                _isBusy = false;
            }
        }
    }
}
