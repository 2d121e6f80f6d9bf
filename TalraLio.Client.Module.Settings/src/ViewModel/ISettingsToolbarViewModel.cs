/*
 * Toolbar contract pairing a command for opening settings with a Prism interaction request of
 * INotification for the settings popup.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System.Windows.Input;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public interface ISettingsToolbarViewModel
    {
        InteractionRequest<INotification> SettingsPopupRequest { get; }
        ICommand OpenSettingsCommand { get; }
    }
}
