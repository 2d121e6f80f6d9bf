/*
 * Prism pub-sub event that passes a Prism IConfirmation object to subscribers.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class ConfirmationEvent : PubSubEvent<IConfirmation> { }
}
