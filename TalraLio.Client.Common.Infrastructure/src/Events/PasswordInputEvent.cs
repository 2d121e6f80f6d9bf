/*
 * Prism pub-sub event whose payload is a password input notification.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class PasswordInputEvent : PubSubEvent<IPasswordInputNotification>
    {
    }
}
