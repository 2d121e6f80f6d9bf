/*
 * Declares a command to open settings, a Prism interaction request for the settings popup, and an
 * untyped settings shell.
 */
namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
    using System.Windows.Input;

    public interface ISettingsGlobalInteractionViewModel
    {
        ICommand OpenSettingsCommand { get; }

        InteractionRequest<INotification> SettingsPopupRequest { get; }

        object SettingsShell  { get; }
    }
}
