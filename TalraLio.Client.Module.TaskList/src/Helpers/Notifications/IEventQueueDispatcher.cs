/*
 * A factory wraps a Prism PubSubEvent in a dispatcher that either publishes payloads or queues
 * them for a later TryDequeue.
 */
namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    public interface IEventQueueDispatcherFactory
    {
        IEventQueueDispatcher<TPayload> Create<TPayload>(Microsoft.Practices.Prism.PubSubEvents.PubSubEvent<TPayload> @event);
    }

    public interface IEventQueueDispatcher<TPayload>
    {
        void PublishOrEnqueue(TPayload notification);
        void TryDequeue();
    }
}
