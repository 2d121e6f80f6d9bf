/*
 * Creates a token bound to the event it came from, which the event then uses as a subscriber key.
 */
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal class SubscriptionTokenFactory : ISubscriptionTokenFactory
    {
        public EventSubscriptionToken Create(ISubscribable subscribable)
        {
            return new EventSubscriptionToken(subscribable);
        }
    }
}
