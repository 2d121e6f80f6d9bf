using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// A window's own notifications, confirmations and yes/no/cancel questions: the window binds
    /// its triggers to the three requests, and the Raise methods show through them.
    /// </summary>
    public interface INotificationService
    {
        IInteractionRequest NotificationRequest { get; }

        IInteractionRequest ConfirmationRequest { get; }

        IInteractionRequest ConfirmationYesNoRequest { get; }

        void RaiseNotification(INotification notification);

        void RaiseConfirmation(IConfirmation confirmation);

        void RaiseYesNoCancel(IYesNoCancelNotification notification);
    }
}
