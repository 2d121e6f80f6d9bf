/*
 * Contract for a settings shell view model: commands for the loaded, unloaded and closing events,
 * save event arguments, and two Prism interaction requests, one for notifications and one for
 * confirmations.
 */
using TalraLio.Client.Common.Infrastructure.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System.Windows.Input;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public interface ISettingsShellViewModel
    {
        ICommand LoadedCommand { get; }
        ICommand UnloadedCommand { get; }
        ICommand ClosingCommand { get; }
        SaveSettingsEventArgs SaveSettingsEventArgs { get; }
        IInteractionRequest NotificationRequest { get; }
        IInteractionRequest ConfirmationRequest { get; }
    }
}
