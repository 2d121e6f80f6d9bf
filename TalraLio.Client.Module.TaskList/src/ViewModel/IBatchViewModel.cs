/*
 * A closeable batch dialog model listing filtered and selected task view models and workflow
 * states with one selected, plus submit, cancel and closing commands, and processing and wait
 * indicator state.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IBatchViewModel : ICloseable
    {
        /// <summary>
        /// Returns a System.Threading.Tasks.Task, so the folder change completes asynchronously.
        /// </summary>
        System.Threading.Tasks.Task SetFolderId(Guid folderId);

        ICommand CancelCommand { get; }
        ICommand ClosingCommand { get; }
        ObservableCollection<ITaskViewModel> FilteredTasks { get; set; }
        bool IsProcessing { get; }
        WorkflowState SelectedState { get; set; }
        ObservableCollection<ITaskViewModel> SelectedTasks { get; set; }
        bool ShowWaitIndicator { get; }
        ObservableCollection<WorkflowState> States { get; set; }
        ICommand SubmitCommand { get; }
        string WaitIndicatorText { get; }
    }
}
