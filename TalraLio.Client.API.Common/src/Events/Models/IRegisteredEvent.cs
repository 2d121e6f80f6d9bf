/*
 * An event that registers itself once, taking its factories and the context that stores it.
 */
using TalraLio.Client.API.Common.Events.Helpers;

namespace TalraLio.Client.API.Common.Events.Models
{
    internal interface IRegisteredEvent
    {
        void Register(
            ISubscriptionTokenFactory subscriptionTokenFactory,
            INotificationFactory notificationFactory,
            IRegistrationContext registrationContext);
    }
}
