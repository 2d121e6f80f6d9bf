/*
 * A closeable user shell with loaded, unloaded and closing commands and a Prism confirmation
 * request.
 */
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IUserShellViewModel : ICloseable
    {
        ICommand LoadedCommand { get; }
        ICommand UnloadedCommand { get; }
        ICommand ClosingCommand { get; }
        IInteractionRequest ConfirmationRequest { get; }
    }
}
