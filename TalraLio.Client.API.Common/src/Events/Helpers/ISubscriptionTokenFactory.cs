/*
 * Creates the subscription token that identifies one subscription to a subscribable event.
 */
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal interface ISubscriptionTokenFactory
    {
        EventSubscriptionToken Create(ISubscribable subscribable);
    }
}
