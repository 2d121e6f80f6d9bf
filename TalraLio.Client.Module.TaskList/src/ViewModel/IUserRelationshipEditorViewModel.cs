/*
 * Launches the user editor: the edit user shell, plain and searchable edit commands, an online
 * flag, and a Prism popup request.
 */
using System.ComponentModel;
using System.Windows.Input;
using TalraLio.Client.Module.TaskList.View;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IUserRelationshipEditorViewModel : INotifyPropertyChanged
    {
        IUserShell EditUserShell { get; }

        ICommand EditUserCommand { get; }

        ICommand SearchableEditUserCommand { get; }

        bool IsOnline { get; }

        InteractionRequest<INotification> EditUserPopupRequest { get; }
    }
}
