/*
 * Two Prism pub-sub events: one carries an IConfirmation, the other an IYesNoCancelNotification;
 * neither adds members of its own.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class FileValidatorConfirmationRequestEvent : PubSubEvent<IConfirmation> { }

    public class FileValidatorYesNoCancelRequestEvent : PubSubEvent<IYesNoCancelNotification> { }

}
