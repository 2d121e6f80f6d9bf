/*
 * Drives a batch dialog that moves several pending tasks of one folder to a common workflow state
 * at once. SetFolderId starts the load. It checks whether the user may edit other users' tasks,
 * loads the folder's pending tasks on a background thread, gathers each task's selectable workflow
 * states and fills the state list. Choosing a state refilters FilteredTasks, and the user picks
 * tasks from it into SelectedTasks. Submit asks for confirmation through the event aggregator,
 * applies the chosen state to each selected task in turn while collecting failures, then reports
 * those failures and raises RequestClose. The cancellation source exists only during a submit run,
 * so Cancel and closing stop work only while a run is active.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Properties;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Tasks.Queries;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class BatchViewModel : BindableBase, IBatchViewModel, ICloseable
    {
        /// <summary>
        /// Maps each task that failed during a submit run to its error message. The message is an
        /// empty string when the failure came from a check rather than an exception. The titles of
        /// its keys feed the final error notification.
        /// </summary>
        private readonly IDictionary<ITaskViewModel, string> _failedTasks = new Dictionary<ITaskViewModel, string>();
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Pending tasks of the current folder, loaded on a background thread. Tasks whose workflow
        /// states could not be read are removed again.
        /// </summary>
        private readonly Collection<ITaskViewModel> _tasks = new Collection<ITaskViewModel>();
        private readonly ITaskViewModelFactory _taskViewModelFactory;
        private readonly ISession _session;
        private readonly IUserRightService _userRightService;
        private readonly ITaskService _taskService;
        private readonly IWorkflowService _workflowService;
        private readonly ILoggerService _loggerService;
        private ICommand _closingCommand;
        private ICommand _submitCommand;
        private ICommand _cancelCommand;
        private Guid _userGuid;
        private Guid _folderId;
        private bool _canEditOtherUsersTasks;
        private bool _showWaitIndicator;
        private bool _isProcessing;
        /// <summary>
        /// Per task id, the states that task can move to, with Pending and InProgress left out. It
        /// is rebuilt on every load and read again at submit time to find the state id matching the
        /// chosen display name.
        /// </summary>
        internal IDictionary<Guid, IEnumerable<WorkflowState>> _taskStates;
        private WorkflowState _selectedState;
        /// <summary>
        /// Set only while BatchSubmitCallback runs and null otherwise, which is why cancel and
        /// close use the null-conditional call.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event Action RequestClose = () => { };
        // State we display in the combobox and based on the current list of tasks.
        private ObservableCollection<ITaskViewModel> _filteredTasks = new ObservableCollection<ITaskViewModel>();
        private ObservableCollection<ITaskViewModel> _selectedTasks = new ObservableCollection<ITaskViewModel>();
        private ObservableCollection<WorkflowState> _states = new ObservableCollection<WorkflowState>();
        public BatchViewModel(IEventAggregator eventAggregator, ISession session, ITaskViewModelFactory taskViewModelFactory)
        {
            _eventAggregator = eventAggregator;
            _taskViewModelFactory = taskViewModelFactory;
            _session = session;
            _userRightService = session.GetService<IUserRightService>();
            _taskService = session.GetService<ITaskService>();
            _workflowService = session.GetService<IWorkflowService>();
            _loggerService = session.GetService<ILoggerService>();
            // Selection changes decide whether Submit is enabled, so each add, remove or clear
            // re-queries CanSubmit.
            SelectedTasks.CollectionChanged += (o, e) => ((DelegateCommandBase)SubmitCommand).RaiseCanExecuteChanged();
        }
        public ICommand ClosingCommand => _closingCommand ?? (_closingCommand = new DelegateCommand<CancelEventArgs>(OnClosing));
        public ICommand SubmitCommand => _submitCommand ?? (_submitCommand = new DelegateCommand(OnSubmit, CanSubmit));
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));
        /// <summary>
        /// Entry point for loading; the dialog holds no tasks or states until this completes.
        /// </summary>
        public async Task SetFolderId(Guid folderId)
        {
            _folderId = folderId;
            await LoadBatchDetails();
        }
        public bool ShowWaitIndicator
        {
            get { return _showWaitIndicator; }
            private set
            {
                _showWaitIndicator = value;
                OnPropertyChanged(() => ShowWaitIndicator);
                OnPropertyChanged(() => WaitIndicatorText);
            }
        }
        /// <summary>
        /// Reads _isProcessing, so the text is right only if that field is set before
        /// ShowWaitIndicator raises its change notifications; loading shows Loading and a submit
        /// run shows Processing.
        /// </summary>
        public string WaitIndicatorText => !_isProcessing ? Resources.Loading : Resources.Processing;
        /// <summary>
        /// Setting true shows the Processing text as the indicator appears; setting false hides the
        /// indicator while the text still reads Processing, so it never switches to Loading on the
        /// way out.
        /// </summary>
        public bool IsProcessing
        {
            get { return _isProcessing; }
            internal set
            {
                // If we are setting _isProcessing to true, we
                // need to set it before we show the indicator
                if (value)
                {
                    _isProcessing = value;
                    ShowWaitIndicator = value;
                }
                else
                {
                    // If we are setting _isProcessing to false, we
                    // need to hide the indicator before we set the field.
                    ShowWaitIndicator = value;
                    _isProcessing = value;
                }
                OnPropertyChanged(() => IsProcessing);
            }
        }
        /// <summary>
        /// The load steps run in this order because each one reads the previous result: the right
        /// check feeds filtering, the task list feeds state gathering, and the first state feeds
        /// the filter. Any exception is logged and shows an error whose acknowledgement closes the
        /// dialog, and the indicator is still hidden afterwards.
        /// </summary>
        private async Task LoadBatchDetails()
        {
            ShowWaitIndicator = true;
            _userGuid = _session.UserId;
            try
            {
                // UserHasRight is called on a thread-pool thread, so the UI thread stays
                // responsive during the check.
                _canEditOtherUsersTasks = await Task.Run(() => _userRightService.UserHasRight(PelriRo.UserRights.EditOtherUsersTasks));
                await LoadTasksForFolder();
                await LoadStatesForTasks();
                UpdateFilteredList();
            }
            catch (Exception e)
            {
                _loggerService.Error(e, "Failed to load batch process information.");
                RaiseErrorAndClose();
            }
            ShowWaitIndicator = false;
        }
        private async Task LoadTasksForFolder()
        {
            await Task.Run(() =>
            {
                _tasks.Clear();
                // Only tasks in the Pending state are loaded; a null result leaves the list empty.
                var tasks = _taskService.GetTasksInFolderByState(_folderId, WellKnownGuids.Pending);
                if (tasks is null)
                    return;
                foreach (var task in tasks)
                    _tasks.Add(_taskViewModelFactory.Create(task));
            });
        }
        private async Task LoadStatesForTasks()
        {
            _states.Clear();
            (await GetAllStates(_tasks.ToList())).OrderBy(x => x.DisplayName).ToList().ForEach(_states.Add);
            if (_states.Count > 0)
            {
                // The field is set directly rather than through SelectedState, so the setter's
                // refilter does not run here; LoadBatchDetails calls UpdateFilteredList itself
                // right after. Example: the states Rejected and Approved sort to Approved first,
                // and Approved becomes selected.
                _selectedState = _states[0];
                OnPropertyChanged(() => SelectedState);
            }
        }
        /// <summary>
        /// Each task's states come from its own workflow, step and author, so two tasks may offer
        /// different sets. The combined list keeps one entry per display name, compared ignoring
        /// case, taken from the first task that offered it.
        /// </summary>
        private async Task<IEnumerable<WorkflowState>> GetAllStates(IList<ITaskViewModel> tasks)
        {
            var workflowStates = new List<WorkflowState>();
            _taskStates = new Dictionary<Guid, IEnumerable<WorkflowState>>();
            foreach (var task in tasks)
            {
                try
                {
                    var taskStates = (await _workflowService.GetWorkflowStepStatesAsync(task.Workflow, task.WorkflowStep, task.Author)).Where(x => x.StateId != WellKnownGuids.Pending && x.StateId != WellKnownGuids.InProgress);
                    _taskStates.Add(task.Id, taskStates);
                    foreach (var state in taskStates)
                        if (workflowStates.FirstOrDefault(x => x.DisplayName.Equals(state.DisplayName, StringComparison.InvariantCultureIgnoreCase)) == null)
                            workflowStates.Add(state);
                }
                catch (Exception e)
                {
                    _loggerService.Warn(e, $"Task ({task.Id}) failed to load workflow step states for batch processing");
                    // A task whose states cannot be read is dropped from the batch and gets no
                    // _taskStates entry, so it never reaches the filtered list.
                    _tasks.Remove(task);
                }
            }
            return workflowStates;
        }
        private void UpdateFilteredList()
        {
            // Clearing the selection first stops tasks picked under a previous state from being
            // submitted with the new one, and the clear also updates Submit's enabled state.
            _selectedTasks.Clear();
            _filteredTasks.Clear();
            GetTasksWithState(_tasks, _selectedState).OrderBy(x => x.Created).ToList().ForEach(_filteredTasks.Add);
        }
        private IEnumerable<ITaskViewModel> GetTasksWithState(IEnumerable<ITaskViewModel> tasks, WorkflowState state)
        {
            var result = new List<ITaskViewModel>();
            foreach (var task in tasks)
            {
                // Tasks by other authors are kept only when the user holds the edit-others right.
                // Confidential tasks, and tasks lacking the state by display name ignoring case,
                // are always left out.
                if (_userGuid == task.Author || _canEditOtherUsersTasks)
                {

                    if (!TaskConfidential(task) && DoesTaskContainState(task.Id, state.DisplayName))
                    {
                        result.Add(task);
                    }
                }
            }
            return result;
        }              
        public WorkflowState SelectedState
        {
            get => _selectedState;
            set
            {
                _selectedState = value;
                OnPropertyChanged(() => SelectedState);
                // A null state, for example when the bound list is cleared, keeps the current
                // filtered list instead of refiltering.
                if (_selectedState == null)
                    return;
                UpdateFilteredList();
            }
        }
        public ObservableCollection<WorkflowState> States
        {
            get { return _states; }
            set
            {
                _states = value;
                OnPropertyChanged(() => States);
            }
        }
        public ObservableCollection<ITaskViewModel> FilteredTasks
        {
            get { return _filteredTasks; }
            set
            {
                _filteredTasks = value;
                OnPropertyChanged(() => FilteredTasks);
            }
        }
        public ObservableCollection<ITaskViewModel> SelectedTasks
        {
            get { return _selectedTasks; }
            set
            {
                _selectedTasks = value;
                OnPropertyChanged(() => SelectedTasks);
            }
        }
        private bool TaskConfidential(ITaskViewModel task)
        {
            // Tasks in the custom destination workflow count as confidential, as do tasks whose
            // Confidential flag is set. A null Confidential counts as not confidential.
            if (task.Workflow.Equals(WellKnownGuids.CustomDestinationWorkflow) ||
                task.Confidential?.Confidential == true)
                return true;
            return false;
        }
        private bool DoesTaskContainState(Guid taskGuid, string stateName) =>
            _taskStates.TryGetValue(taskGuid, out var states) && states.Any(x => x.DisplayName.Equals(stateName, StringComparison.InvariantCultureIgnoreCase));
        private void OnClosing(CancelEventArgs e)
        {
            // Stops a running submit, if there is one, and empties every collection. The close
            // itself goes ahead because e is left untouched.
            _cancellationTokenSource?.Cancel();
            _tasks.Clear();
            _failedTasks.Clear();
            _states.Clear();
            _selectedTasks.Clear();
            _filteredTasks.Clear();
        }
        /// <summary>
        /// Submit stays disabled while loading or processing and whenever nothing is selected.
        /// </summary>
        private bool CanSubmit() => ShowWaitIndicator == false && SelectedTasks.Count > 0;
        private void OnSubmit()
        {
            var confirmEvent = _eventAggregator.GetEvent<ConfirmationEvent>();
            var notification = new DetailedConfirmation
            {
                Title = Resources.BatchProcessTitle,
                Caption = Resources.BatchProcessSubmitConfirmationHeader,
                Content = string.Format(Resources.BatchProcessSubmitConfirmationContent, SelectedState.DisplayName),
                ConfirmLabel = Client.Common.Infrastructure.Properties.Resources.NotificationOkText,
                CancelLabel = Client.Common.Infrastructure.Properties.Resources.Cancel,
                DefaultConfirmed = true,
                MessageType = MessageType.Confirm,
                Callback = async confirmation =>
                {
                    // Only a confirmed dialog starts the batch; cancelling the confirmation does
                    // nothing.
                    if (confirmation.Confirmed)
                        await BatchSubmitCallback();
                }
            };
            confirmEvent.Publish(notification);
        }
        /// <summary>
        /// Processes the selected tasks one at a time, checking workflow access per author with one
        /// cached lookup each. A task whose author lacks the workflow, or whose own states lack the
        /// chosen display name, is recorded as failed and the loop moves on. Cancelling stops
        /// before the next task, but tasks already finished stay changed. The finally block runs on
        /// every exit, including the early return, so failures are reported and the dialog closes.
        /// </summary>
        private async Task BatchSubmitCallback()
        {
            IsProcessing = true;
            _cancellationTokenSource = new CancellationTokenSource();
            var ct = _cancellationTokenSource.Token;
            var workflowIdsByAuthor = new Dictionary<Guid, ISet<Guid>>();
            try
            {
                ct.ThrowIfCancellationRequested();
                foreach (var task in SelectedTasks)
                {
                    if (ct.IsCancellationRequested) ct.ThrowIfCancellationRequested();
                    var authorWorkflowSet = await GetOrAddAuthorWorkflowIdsAsync(task, workflowIdsByAuthor, ct);
                    // A null set means the workflow lookup failed and an error was already shown,
                    // so the rest of the batch is abandoned.
                    if (authorWorkflowSet is null)
                        return;
                    if (!authorWorkflowSet.Contains(task.Workflow))
                    {
                        _loggerService.Error(string.Format("Task ({0}) failed batch processing: {1}", task.Id, "Author no longer has access to workflow"));
                        _failedTasks.Add(task, string.Empty);
                        continue;
                    }
                    if (ct.IsCancellationRequested)
                        ct.ThrowIfCancellationRequested();
                    try
                    {
                        // The chosen state is matched by display name because the combined list
                        // keeps only one state object per name, and that object may not belong to
                        // this task's workflow. A missing _taskStates entry throws here and is
                        // recorded by the catch below.
                        var batchState = _taskStates[task.Id]?.FirstOrDefault(x => x.DisplayName.Equals(SelectedState.DisplayName, StringComparison.InvariantCultureIgnoreCase));
                        if (batchState != null)
                        {
                            // Passes the task's ETag along with the state id. Any exception from
                            // the call is logged and recorded against that task instead of
                            // stopping the batch.
                            _taskService.SelectOption(task.Id, task.Workflow, task.WorkflowStep, batchState.StateId, task.ETag);
                            continue;
                        }
                        _loggerService.Error(string.Format("Task ({0}) failed batch processing: {1}", task.Id, "Task doesnt have state selected for batch process"));
                        _failedTasks.Add(task, string.Empty);
                    }
                    catch (Exception e)
                    {
                        _loggerService.Error(string.Format("Task ({0}) failed batch processing: {1}", task.Id, e.Message));
                        _failedTasks.Add(task, e.Message);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Ignore
            }
            finally
            {
                // Clearing the field makes later Cancel or closing calls do nothing.
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
                if (_failedTasks.Count > 0)
                    PublishDetailedNotification(Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                        Resources.BatchProcessErrorHeader, BuildFailedTasksMessage(_failedTasks.Keys.Select(x => x.Title).ToArray()));
                IsProcessing = false;
                RequestClose();
            }
        }
        /// <summary>
        /// Example: five selected tasks from two authors cause two workflow queries, and the other
        /// three calls are answered from the dictionary. The query asks for up to 1000 workflows
        /// for the author. A null result or item list gives an empty set, which fails every task of
        /// that author.
        /// </summary>
        private async Task<ISet<Guid>> GetOrAddAuthorWorkflowIdsAsync(ITaskViewModel task, IDictionary<Guid, ISet<Guid>> workflowIdsByAuthor, CancellationToken ct)
        {
            if (workflowIdsByAuthor.TryGetValue(task.Author, out var result))
                return result;
            ct.ThrowIfCancellationRequested();
            try
            {
                var queryResult = await _workflowService.GetWorkflowsAsync(new FilteredQueryParameters { UserId = task.Author, Limit = 1000 });
                var workflows = queryResult?.Items;
                result = new HashSet<Guid>(workflows?.Select(x => x.Id) ?? Enumerable.Empty<Guid>());
                workflowIdsByAuthor[task.Author] = result;
                return result;
            }
            catch (Exception e)
            {
                _loggerService.Error(e, string.Format("Task ({0}) failed batch processing", task.Id));
                PublishDetailedNotification(Client.Common.Infrastructure.Properties.Resources.ClientTitle, Resources.BatchProcessTitle, Resources.ErrorCommunicatingWithServices);
                return null;
            }
        }
        private void OnCancel() => _cancellationTokenSource?.Cancel();
        /// <summary>
        /// The close waits for the notification's callback, so the dialog stays open until the user
        /// acknowledges the error.
        /// </summary>
        private void RaiseErrorAndClose() => PublishDetailedNotification(Client.Common.Infrastructure.Properties.Resources.ClientTitle, Resources.BatchProcessCouldNotBeLoadedCaption, Resources.BatchProcessCouldNotBeLoadedContent, x => RequestClose());
        /// <summary>
        /// Example: eight titles give the count header, the first five titles each on its own line,
        /// then the 'and more' text formatted with 3. Exactly five titles list all five with no
        /// 'and more' line, because the loop ends before j reaches the check.
        /// </summary>
        private static string BuildFailedTasksMessage(string[] failedTaskTitles)
        {
            var message = new StringBuilder();
            message.Append(string.Format(Resources.BatchProcessErrorMessage, failedTaskTitles.Length));
            message.NewLines(2);
            var j = 0;
            foreach (var taskTitle in failedTaskTitles)
            {
                // Only show 5 tasks
                if (j == 5)
                {
                    message.Append(string.Format(Client.Common.Infrastructure.Properties.Resources.FileTypeAndMore, failedTaskTitles.Length - 5));
                    message.NewLines();
                    break;
                }
                message.Append(taskTitle);
                message.NewLines();
                j++;
            }
            return message.ToString();
        }
        /// <summary>
        /// Publishes an OK-type notification; the callback is attached only when one is given.
        /// </summary>
        private void PublishDetailedNotification(string title, string caption, string content, Action<INotification> callback = null)
        {
            var notificationRequest = _eventAggregator.GetEvent<NotificationEvent>();
            var notification = new DetailedNotification { Title = title, Caption = caption, Content = content, MessageType = MessageType.Ok };
            if (callback != null)
                notification.Callback = callback;
            notificationRequest.Publish(notification);
        }
    }
}
