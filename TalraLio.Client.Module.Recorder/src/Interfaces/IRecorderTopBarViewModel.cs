/*
 * Declares contracts for a recorder's top bar. The main bar pairs each choice list of workflows,
 * states and priorities with a selection command and a current selection, alongside task-level
 * commands. A split bar exposes visibility, enabling and an invalidation hook, and a title view
 * model ties a title string to a task.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IRecorderTopBarViewModel
    {
        ITaskViewModel CurrentTask { get; set; }
        bool IsDraft { get;  }
        ICommand SendCommand { get; }
        ICommand CloseCommand { get; }
        ICommand OpenCalendarCommand { get; }
        ICommand TrainProfileCommand { get; }
        ICommand ShowDetailsCommand { get; }
        ICommand ApplySplitCommand { get; }
        ICommand CancelSplitCommand { get; }
        ICommand ProtectCommand { get; }
        bool IsUsedForCorrection { get; set; }
        ICommand SelectWorkflow { get; }
        ObservableCollection<IWorkflowViewModel> Workflows { get; }
        IWorkflowViewModel SelectedWorkflow { get; }

        ICommand SelectState { get; }
        ObservableCollection<IWorkflowStateViewModel> States { get; }
        /// <summary>
        /// SelectedState is the only one of the three selections that is settable through this
        /// interface.
        /// </summary>
        IWorkflowStateViewModel SelectedState { get; set; }

        ICommand SelectPriority { get; }
        ObservableCollection<IPriorityViewModel> Priorities { get; }
        IPriorityViewModel SelectedPriority { get; }

        bool TaskIsNotBeingSplit { get; }
    }
}

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public interface IRecorderTopBarSplitViewModel
    {
        bool Visible { get; set; }
        /// <summary>
        /// Declared directly because this interface does not extend INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
        bool Enabled { get; set; }
        ICommand SplitCommand { get; }
        void Invalidate();
    }

    public interface ITaskTitleViewModel
    {
        string Title { get; set; }
        ITaskViewModel CurrentTask { get; set; }
        string TitleHintText { get; }
    }
}
