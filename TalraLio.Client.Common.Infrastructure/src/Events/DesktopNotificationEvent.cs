/*
 * Prism pub-sub event that hands an IDesktopNotification object to its subscribers.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class DesktopNotificationEvent : PubSubEvent<IDesktopNotification> { }
}
