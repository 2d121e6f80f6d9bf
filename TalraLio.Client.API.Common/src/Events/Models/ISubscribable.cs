/*
 * Something that can drop a subscription by its token.
 */
namespace TalraLio.Client.API.Common.Events.Models
{
    internal interface ISubscribable
    {
        void Unsubscribe(EventSubscriptionToken eventSubscriptionToken);
    }
}
