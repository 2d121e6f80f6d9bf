/*
 * The task grid model: the bound task and column collections, the selection, the current folder's
 * name, type and Guid, per-category counts and lengths, split and preview flags, commands for each
 * task action, and events around folder changes, asynchronous work and grid data updates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface ITaskGridViewModel
    {
        ObservableCollection<ITaskViewModel> Tasks { get; set; }

        ObservableCollection<IColumnViewModel> Columns { get; set; }

        IList<ITaskViewModel> SelectedTasks { get; set; }

        bool IsLoading { get; set; }

        string FolderName { get; set; }

        /// <summary>
        /// Four categories, pending, in progress, urgent and overdue, each pair an integer count
        /// with a length held as a string.
        /// </summary>
        int PendingCount { get; set; }
        string PendingLength { get; set; }

        int InProgressCount { get; set; }
        string InProgressLength { get; set; }

        int UrgentCount { get; set; }
        string UrgentLength { get; set; }

        int OverdueCount { get; set; }
        string OverdueLength { get; set; }

        bool IsUserFolder { get; set; }

        bool CanDrag { get; }

        /// <summary>
        /// The split, cancel-split, preview and healthcare environment flags are read-only, and
        /// split also carries a tooltip with its own show flag.
        /// </summary>
        bool IsSplitTaskVisible { get; }
        bool IsCancelSplitTaskVisible { get; }
        bool IsCancelSplitTaskEnabled { get; }
        bool IsHealthcareEnvironment { get; }
        bool ShowSplitToolTip { get; }
        string SplitToolTip { get; }
        bool IsPreviewTaskVisible { get; }

        /// <summary>
        /// Holds the type for the currently selected folder
        /// </summary>
        TalraLioFolderType CurrentFolderType { get; set; }

        /// <summary>
        /// Holds the unique id of the currently selected folder
        /// </summary>
        Guid CurrentFolderId { get; set; }

        ILoggerService Logger { get; }

        /// <summary>
        /// When true the Grid scrolling to a new task is disabled
        /// </summary>
        bool DisableAutoScroll { get; }

        ICommand OpenTaskCommand { get; }

        ICommand PreviewTaskCommand { get; }

        ICommand ShowDetailsCommand { get; }

        ICommand UnlockCommand { get; }

        ICommand RetryCommand { get; }

        ICommand RecallCommand { get; }

        ICommand CloseCommand { get; }

        ICommand DeleteCommand { get; }

        ICommand ExportCommand { get; }
        ICommand SplitCommand { get; }

        ICommand CancelOutboxCommand { get; }

        /// <summary>
        /// Alongside the events for folder changes, asynchronous processing and column updates,
        /// begin and end events mark grid data updates, and one event asks for the search panel.
        /// </summary>
        event EventHandler FolderChanged;

        event EventHandler AsyncProcessingCompleted;

        event EventHandler AsyncColumnUpdateStarted;

        event EventHandler AsyncColumnUpdateCompleted;

        event EventHandler GridDataBeginUpdate;

        event EventHandler GridDataEndUpdate;

        event EventHandler ShowSearchPanel;
    }
}
