/*
 * A dictionary of subscribers keyed by fresh GUIDs and guarded by one lock. New adds an entry and
 * returns a token whose cancellation removes it. Notify calls each subscriber and records the keys
 * of those whose callbacks are gone, and Clean later removes those keys.
 */
namespace TalraLio.Client.Audio.Settings
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using Client.API.Common.Events;
    using Devices.Configuration.Enum;

    #endregion

    public class Subscribers : Dictionary<Guid, ISubscriber>, ISubscribers
    {
        private readonly ISubscriberFactory _subscriberFactory;
        private readonly IList<Guid> _deallocatedSubscribers;
        private readonly object _lock = new object();

        public Subscribers(ISubscriberFactory subscriberFactory)
        {
            _subscriberFactory = subscriberFactory;
            _deallocatedSubscribers = new List<Guid>();
        }

        public ISettingsSubscriptionToken New(ISettingsChangedCallback callback)
        {
            var id = Guid.NewGuid();

            lock (_lock)
            {
                var subscriber = _subscriberFactory.Create(callback);
                Add(id, subscriber);
            }
            
            // The lambda captures only this id, so cancelling removes just this entry. Removing a
            // key that is already gone does nothing.
            return new SettingsSubscriptionToken(() => Unsubscribe(id), id);
        }

        public void Notify(InteractiveNotifications notification, object value)
        {
            lock (_lock)
            {
                // A copy is iterated, so a callback that unsubscribes during notification does not
                // alter the collection being enumerated. The lock is reentrant on the same thread,
                // so such an Unsubscribe does not block.
                foreach (var subscriber in new List<KeyValuePair<Guid, ISubscriber>>(this))
                {
                    if (!subscriber.Value.OnSettingsChanged(notification, value))
                    {
                        _deallocatedSubscribers.Add(subscriber.Key);
                    }
                }
            }
        }

        public void Clean()
        {
            lock (_lock)
            {
                // Keys are removed under the same lock as Notify, so no removal happens partway
                // through a notification pass.
                foreach (var id in _deallocatedSubscribers)
                {
                    Remove(id);
                }
            }
        }

        private void Unsubscribe(Guid id)
        {
            lock (_lock)
            {
                Remove(id);
            }
        }
    }
}
