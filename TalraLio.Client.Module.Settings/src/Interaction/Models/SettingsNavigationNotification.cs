/*
 * A Prism notification that carries the view type a settings navigation should show, so a handler
 * can read the target view from the notification it receives.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System;

namespace TalraLio.Client.Module.Settings.Interaction.Models
{
    public interface ISettingsNavigationNotification : INotification
    {
        Type NavigateToViewType { get; }
    }

    public class SettingsNavigationNotification : Notification, ISettingsNavigationNotification
    {
        public SettingsNavigationNotification(Type navigateToViewType)
        {
            // A null type throws here, so NavigateToViewType is never null on this class.
            NavigateToViewType = navigateToViewType ?? throw new ArgumentNullException(nameof(navigateToViewType));
        }
        public Type NavigateToViewType { get; }
    }
}
