/*
 * Batch processing launch state: flags for the user's batch right and right to edit in other
 * folders, the launch command, a Prism popup request, and the batch view.
 */
using System.ComponentModel;
using System.Windows.Input;
using TalraLio.Client.Module.TaskList.View;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IBatchLauncherViewModel : INotifyPropertyChanged
    {
        bool UserHasBatchRight { get; }
        bool UserHasRightsToEditInOtherFolders { get; }

        ICommand BatchProcessCommand { get; }

        InteractionRequest<INotification> BatchProcessPopupRequest { get; }
        IBatchView BatchProcessView { get; }
    }
}
