using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Occurs when requesting a service routine ask the user for input
    /// </summary>
    public class UserInputEvent : PubSubEvent<IUserInputNotification>
    {
    }
}
