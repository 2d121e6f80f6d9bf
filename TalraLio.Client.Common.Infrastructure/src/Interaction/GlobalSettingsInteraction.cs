using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System.Diagnostics.CodeAnalysis;

// For interactions that need to occur by the always loaded global settings view model.
// Each view model has an interaction trigger in its view. This will always allow the
// message to go to the view, regardless of whether constrained by Prism region.
namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    [ExcludeFromCodeCoverage]
    public static class GlobalSettingsInteraction
    {
        private static IInteractionRequest _confirmationRequest;
        public static IInteractionRequest ConfirmationRequest
        {
            // Lazily created on first access and shared by every caller for the process lifetime;
            // not thread-safe, so first access should happen on the UI thread.
            get { return _confirmationRequest ?? (_confirmationRequest = new InteractionRequest<IConfirmation>()); }
        }

        private static IInteractionRequest _notificationRequest;
        public static IInteractionRequest NotificationRequest
        {
            // The same lazy single shared instance as ConfirmationRequest, with the same UI-thread
            // caveat.
            get { return _notificationRequest ?? (_notificationRequest = new InteractionRequest<INotification>()); }
        }
    }
}
