/*
 * Creates a weak-reference Subscriber around each callback for Subscribers.New.
 */
namespace TalraLio.Client.Audio.Settings
{
    internal class SubscriberFactory : ISubscriberFactory
    {
        public ISubscriber Create(ISettingsChangedCallback callback)
        {
            return new Subscriber(callback);
        }
    }
}
