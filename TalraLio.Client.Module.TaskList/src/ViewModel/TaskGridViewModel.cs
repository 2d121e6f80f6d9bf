/*
 * Backs the task grid: it holds the rows (Tasks) and columns (Columns) for the folder chosen
 * through FolderSelectedEvent, keeps them current from folder and task service notices, and
 * exposes the open, preview, details, recall, unlock, split, cancel outbox, retry, delete, export
 * and close commands. A folder reload and the incremental add, update, remove and split-delete
 * notices all run under the static GridUpdateLock, between GridDataBeginUpdate and
 * GridDataEndUpdate. The service notices are attached in OnLoggedIn and detached in
 * OnShuttingDown, so only between those two events do they change the grid. Each selection change
 * and each task update recomputes which actions are allowed, plus their tooltips, and publishes
 * the result in a TaskSelectionChanged event. Open, preview, recall, unlock, cancel outbox, retry
 * and delete do their work in tasks started on the injected TaskScheduler, and they report
 * failures through the error dispatcher.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Constants;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Module.TaskList.Constants;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Helpers.Notifications;
using TalraLio.Client.Module.TaskList.TaskGridViewModelCommands.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.CodeView;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TalraLio.Client.Module.TaskList.Properties;
using Task = TalraLio.Client.API.Model.Task;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// Property change notices come from BindableBase's OnPropertyChanged with a property
    /// expression, so a renamed property keeps its notice in step at compile time.
    /// </summary>
    internal class TaskGridViewModel : BindableBase, ITaskGridViewModel
    {
        /// <summary>
        /// The first nine services come from the session in the constructor; the remaining
        /// dependencies are constructor arguments kept as they were passed.
        /// </summary>
        private readonly IColumnService _columnService;
        private readonly ITaskService _taskService;
        private readonly IFolderService _folderService;
        private readonly IHealthcareService _healthcareService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskViewModelFactory _taskViewModelFactory;
        private readonly ITaskVerificationFactory _taskVerificationFactory;
        private readonly IThreadOptionProvider _threadOptionProvider;
        /// <summary>
        /// Every background action, and every AsyncProcessingCompleted raise, is started on this
        /// scheduler, so which thread runs them depends on the scheduler the container supplies.
        /// </summary>
        private readonly TaskScheduler _taskScheduler;
        private readonly ITaskActionManager _taskActionManager;
        private readonly IColumnViewModelProvider _columnViewModelProvider;
        private readonly IErrorDispatcher _notificationDispatcher;
        private readonly ILoggerService _loggerService;
        private readonly IUserRightService _userRightService;
        private readonly IGlobalCloseCommandProxy _globalCloseCommandProxy;
        private readonly IClientNotificationManager _clientNotificationManager;
        private readonly ISplitToolTipHelper _splitToolTipHelper;
        private readonly IRegionManager _regionManager;
        private readonly ITaskPreviewHelper _taskPreviewHelper;
        private readonly ISplitVoiceTaskHelper _splitVoiceTaskHelper;
        private readonly IUserSettingsService _userSettingsService;
        private readonly ISplitNowTaskHelper _splitNowTaskHelper;
        private readonly IRecallToolTipHelper _recallToolTipHelper;
        private readonly ISystemSettingsService _systemSettingsService;
        private readonly ISecurityService _securityService;
        private readonly IUnlockToolTipHelper _unlockToolTipHelper;
        /// <summary>
        /// Created once in the constructor and then only mutated (insert, remove, clear), so
        /// bindings keep the same collection instance for the life of the view model.
        /// </summary>
        private ObservableCollection<ITaskViewModel> _tasks;
        private ObservableCollection<IColumnViewModel> _columns;
        /// <summary>
        /// Current folder state is written only by OnSelectedFolderChanged. _currentFolder stays
        /// null until the first folder arrives, and reloads, summary counts, preview visibility and
        /// removal matching all depend on it.
        /// </summary>
        private Guid _currentFolderId;
        private TalraLioFolderType _currentFolderType;
        private Folder _currentFolder;
        /// <summary>
        /// Starts as an empty list, so the Count and Any checks in the CanExecute methods work
        /// before the view assigns any selection.
        /// </summary>
        private IList<ITaskViewModel> _selectedTasks = new List<ITaskViewModel>();
        /// <summary>
        /// Relative URI built from the view type's full name; the search and healthcare toggles
        /// navigate the content region to it when they switch off.
        /// </summary>
        private readonly static Uri TaskGridUri = new Uri(typeof(TalraLio.Client.Module.TaskList.View.TaskGridView).FullName, UriKind.Relative);
        /// <summary>
        /// Static, so every instance of this view model shares the one lock, and two grids cannot
        /// apply updates at the same time.
        /// </summary>
        private readonly static object GridUpdateLock = new object();
        public const string ColumnSortFieldName = "SortData";
        private string _splitToolTip;
        /// <summary>
        /// False until OnLoggedIn sets it, so the open command cannot execute before login.
        /// </summary>
        private bool _openTaskEnabled;

        private bool _exportEnabled;
        private bool _isSplitTaskVisible;
        private bool _isPreviewTaskVisible;
        private ICommand _openTaskCommand;
        private ICommand _previewTaskCommand;
        private ICommand _showDetailsCommand;
        private ICommand _unlockCommand;
        private ICommand _retryCommand;
        private ICommand _recallCommand;
        private ICommand _closeCommand;
        private ICommand _deleteCommand;
        private ICommand _exportCommand;
        private ICommand _cancelOutboxCommand;
        /// <summary>
        /// Lazy wrappers: the split and cancel-split command objects are built on the first read of
        /// SplitCommand or CancelSplitCommand, which includes the first selection change through
        /// CanExecuteSplit.
        /// </summary>
        private readonly Lazy<ICancelSplitTaskCommandDelegates> _cancelSplitTaskCommandDelegates;
        private readonly Lazy<ISplitTaskCommandDelegates> _splitTaskCommandDelegates;
        /// <summary>
        /// False until the session reports Connected for the first time, so preview, recall,
        /// unlock, cancel outbox and the cancel-split enabled state are refused until then.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Set by a disconnect and cleared after the retry on reconnect; login also calls
        /// RetryAllFailed, but leaves this flag as it is.
        /// </summary>
        private bool _isRetryRequired;
        /// <summary>
        /// The four lengths start as empty strings, so the summary shows nothing until the first
        /// folder counts are read.
        /// </summary>
        private string _pendingLength = string.Empty;
        private string _inProgressLength = string.Empty;
        private string _urgentLength = string.Empty;
        private string _overdueLength = string.Empty;
        private bool _canDrag;
        private bool _isUserFolder;
        private bool _isLoading;
        private string _folderName;
        private int _pendingCount;
        private int _inProgressCount;
        private int _urgentCount;
        private int _overdueCount;
        /// <summary>
        /// Null means not yet computed; the IsHealthcareEnvironment getter fills it on first read
        /// and then keeps it for the life of this instance.
        /// </summary>
        private bool? _isHealthcareEnvironment;
        /// <summary>
        /// Becomes true only through the outbox confirmation in OnClose and is never reset here.
        /// </summary>
        private bool _userConfirmedOutboxClose;

        /// <summary>
        /// Builds the view model and wires it up. The collections are created before
        /// SubscribeToEvents, so a folder or task event delivered right after subscribing already
        /// finds Tasks and Columns in place.
        /// </summary>
        public TaskGridViewModel(
            ISession session,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            TaskScheduler taskScheduler,
            ITaskViewModelFactory taskViewModelFactory,
            ITaskVerificationFactory taskVerificationFactory,
            IErrorDispatcher notificationDispatcher,
            ITaskActionManager taskActionManager,
            IColumnViewModelProvider columnViewModelProvider,
            IClientNotificationManager clientNotificationManager,
            IGlobalCloseCommandProxy globalCloseCommandProxy,
            ISplitVoiceTaskHelper splitVoiceTaskHelper,
            ISplitToolTipHelper splitToolTipHelper,
            IRegionManager regionManager,
            ITaskPreviewHelper taskPreviewHelper,
            IRecallToolTipHelper recallTooltipHelper,
            Lazy<ICancelSplitTaskCommandDelegates> cancelSplitTaskCommandDelegates,
            Lazy<ISplitTaskCommandDelegates> splitTaskCommandDelegates,
            IUnlockToolTipHelper unlockToolTipHelper
            )
        {
            _taskService = session.GetService<ITaskService>();
            _columnService = session.GetService<IColumnService>();
            _folderService = session.GetService<IFolderService>();
            _loggerService = session.GetService<ILoggerService>();
            _userRightService = session.GetService<IUserRightService>();
            _userSettingsService = session.GetService<IUserSettingsService>();
            _systemSettingsService = session.GetService<ISystemSettingsService>();
            _securityService = session.GetService<ISecurityService>();
            _healthcareService = session.GetService<IHealthcareService>();
            // Connection changes drive _isConnected and the retry-after-reconnect logic in
            // OnConnectionStatusChanged.
            session.ConnectionStatusChanged += OnConnectionStatusChanged;

            _eventAggregator = eventAggregator;
            _taskViewModelFactory = taskViewModelFactory;
            _columnViewModelProvider = columnViewModelProvider;
            _clientNotificationManager = clientNotificationManager;
            _taskVerificationFactory = taskVerificationFactory;
            _threadOptionProvider = threadOptionProvider;
            _taskScheduler = taskScheduler;
            _notificationDispatcher = notificationDispatcher;
            _taskActionManager = taskActionManager;
            // Subscribe is called once, here, as part of construction.
            _clientNotificationManager.Subscribe();
            _globalCloseCommandProxy = globalCloseCommandProxy;
            _splitToolTipHelper = splitToolTipHelper;
            _regionManager = regionManager;
            _taskPreviewHelper = taskPreviewHelper;
            _splitVoiceTaskHelper = splitVoiceTaskHelper;
            _recallToolTipHelper = recallTooltipHelper;
            // The split-now helper is fetched once and kept; every other verification helper is
            // requested from the factory again at each use.
            _splitNowTaskHelper = _taskVerificationFactory.VerificationHelper<ISplitNowTaskHelper>();
            _cancelSplitTaskCommandDelegates = cancelSplitTaskCommandDelegates;
            _splitTaskCommandDelegates = splitTaskCommandDelegates;
            _unlockToolTipHelper = unlockToolTipHelper;

            Tasks = new ObservableCollection<ITaskViewModel>();
            Columns = new ObservableCollection<IColumnViewModel>();

            // Reading CloseCommand here creates it, so the same DelegateCommand instance is
            // registered once on the global close command.
            _globalCloseCommandProxy.CloseCommand.RegisterCommand(CloseCommand);
            // IsLoading is already false by default, so the equality check in its setter means
            // this assignment raises no change notice.
            IsLoading = false;
            SubscribeToEvents();
        }

        /// <summary>
        /// The setter does not compare old and new values, so every assignment, even of the same
        /// list, republishes the selection state through SelectedTasksChanged. No change notice is
        /// raised for SelectedTasks itself.
        /// </summary>
        public IList<ITaskViewModel> SelectedTasks
        {
            get => _selectedTasks;
            set
            {
                _selectedTasks = value;
                SelectedTasksChanged();
            }
        }

        /// <summary>
        /// Read from local user settings on every get; nothing is cached, so a changed setting
        /// takes effect on the next read.
        /// </summary>
        public bool DisableAutoScroll => _userSettingsService
              .GetLocalSetting<bool>(UserSettingKeys.DisableTaskListAutoScroll);

        /// <summary>
        /// The setter raises a notice on each assignment; OnSelectedFolderChanged sets it from the
        /// folder on every load.
        /// </summary>
        public bool IsUserFolder
        {
            get { return _isUserFolder; }
            set
            {
                _isUserFolder = value;
                OnPropertyChanged(() => IsUserFolder);
            }
        }

        /// <summary>
        /// The notice is raised only when the id actually changes, so reloading the same folder
        /// does not notify CurrentFolderId.
        /// </summary>
        public Guid CurrentFolderId
        {
            get { return _currentFolderId; }
            set
            {
                if (_currentFolderId != value)
                {
                    _currentFolderId = value;
                    OnPropertyChanged(() => CurrentFolderId);
                }
            }
        }

        /// <summary>
        /// Changes only with a differing value, so repeated drag-right checks on each folder load
        /// do not produce extra notices.
        /// </summary>
        public bool CanDrag
        {
            get => _canDrag;
            set
            {
                if (_canDrag != value)
                {
                    _canDrag = value;
                    OnPropertyChanged(() => CanDrag);
                }
            }
        }

        /// <summary>
        /// Private setter: only UpdatePreviewButtonVisibility decides this value, and it raises a
        /// notice on each assignment.
        /// </summary>
        public bool IsPreviewTaskVisible
        {
            get { return _isPreviewTaskVisible; }
            private set
            {
                _isPreviewTaskVisible = value;
                OnPropertyChanged(() => IsPreviewTaskVisible);
            }
        }

        /// <summary>
        /// The folder type drives insertion order of rows and every action's folder check; it is
        /// compared in OnSelectedFolderChanged before being overwritten.
        /// </summary>
        public TalraLioFolderType CurrentFolderType
        {
            get { return _currentFolderType; }
            set
            {
                if (_currentFolderType != value)
                {
                    _currentFolderType = value;
                    OnPropertyChanged(() => CurrentFolderType);
                }
            }
        }

        /// <summary>
        /// Only the constructor assigns this property; later changes mutate the same collection, so
        /// the view sees collection changes, not property changes.
        /// </summary>
        public ObservableCollection<ITaskViewModel> Tasks
        {
            get { return _tasks; }
            set
            {
                _tasks = value;
                OnPropertyChanged(() => Tasks);
            }
        }

        /// <summary>
        /// LoadColumns replaces the whole collection with one built by the column provider, so a
        /// bound view sees a new Columns instance on every folder load where columns exist.
        /// </summary>
        public ObservableCollection<IColumnViewModel> Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                OnPropertyChanged(() => Columns);
            }
        }

        /// <summary>
        /// Uses an equality check, so the true-then-false pair around a load raises exactly two
        /// notices.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (!Equals(_isLoading, value))
                {
                    _isLoading = value;
                    OnPropertyChanged(() => IsLoading);
                }
            }
        }

        public string FolderName
        {
            get { return _folderName; }
            set
            {
                _folderName = value;
                OnPropertyChanged(() => FolderName);
            }
        }

        /// <summary>
        /// The eight summary setters raise a notice on every assignment, even when the value did
        /// not change, so each summary refresh notifies all of them.
        /// </summary>
        public int PendingCount
        {
            get { return _pendingCount; }
            set
            {
                _pendingCount = value;
                OnPropertyChanged(() => PendingCount);
            }
        }

        public string PendingLength
        {
            get { return _pendingLength; }
            set
            {
                _pendingLength = value;
                OnPropertyChanged(() => PendingLength);
            }
        }

        public int InProgressCount
        {
            get { return _inProgressCount; }
            set
            {
                _inProgressCount = value;
                OnPropertyChanged(() => InProgressCount);
            }
        }

        public string InProgressLength
        {
            get { return _inProgressLength; }
            set
            {
                _inProgressLength = value;
                OnPropertyChanged(() => InProgressLength);
            }
        }

        public int UrgentCount
        {
            get { return _urgentCount; }
            set
            {
                _urgentCount = value;
                OnPropertyChanged(() => UrgentCount);
            }
        }

        public string UrgentLength
        {
            get { return _urgentLength; }
            set
            {
                _urgentLength = value;
                OnPropertyChanged(() => UrgentLength);
            }
        }

        public int OverdueCount
        {
            get { return _overdueCount; }
            set
            {
                _overdueCount = value;
                OnPropertyChanged(() => OverdueCount);
            }
        }

        public string OverdueLength
        {
            get { return _overdueLength; }
            set
            {
                _overdueLength = value;
                OnPropertyChanged(() => OverdueLength);
            }
        }

        /// <summary>
        /// Changing the tooltip also notifies ShowSplitToolTip, because that property is derived
        /// from this one.
        /// </summary>
        public string SplitToolTip
        {
            get => _splitToolTip;
            set
            {
                _splitToolTip = value;
                OnPropertyChanged(() => SplitToolTip);
                OnPropertyChanged(() => ShowSplitToolTip);
            }
        }

        /// <summary>
        /// Throws if SplitToolTip is null, so it must only be read after a tooltip has been
        /// assigned.
        /// </summary>
        public bool ShowSplitToolTip => SplitToolTip.Length > 0;

        /// <summary>
        /// Read by the recall handler, the split handler and the recall action; LoadColumns does
        /// not use it.
        /// </summary>
        public bool IsHealthcareEnvironment
        {
            get
            {
                if (_isHealthcareEnvironment.HasValue)
                {
                    return _isHealthcareEnvironment.Value;
                }

                // Computed once and cached. A missing security service or missing site data counts
                // as not healthcare. LoadColumns reads the site type directly instead of using
                // this cache.
                _isHealthcareEnvironment = _securityService?.GetSiteData()?.SiteType == SiteType.Healthcare;
                return _isHealthcareEnvironment.Value;
            }
        }

        private void OnConnectionStatusChanged(object sender, Client.API.Comms.Session.ConnectionStatusChangedArgs args)
        {
            // Every disconnect is noted, so that the next reconnect retries all failed tasks once.
            // A reconnect without an earlier disconnect does not retry.
            _isConnected = args.ConnectionStatus == ConnectionStatus.Connected;

            // Any status other than Connected counts as a disconnect here, and it also sets
            // _isConnected false for the preview and action checks.
            if (!_isConnected)
            {
                _isRetryRequired = true;
                return;
            }

            // The retry runs once per disconnect-reconnect pair; repeated Connected notices after
            // the first reset nothing and trigger no further retries.
            if (_isRetryRequired)
            {
                _taskService.RetryAllFailed();
                _isRetryRequired = false;
            }
        }

        /// <summary>
        /// Recomputes both button visibilities after a rights change; it runs after
        /// ReloadCurrentFolder because of attach order in SubscribeToEvents.
        /// </summary>
        private void UserRightService_RightsModified(object sender)
        {
            UpdateSplitButtonVisibility();
            UpdatePreviewButtonVisibility();
        }

        /// <summary>
        /// Raised after a folder load completes, while GridUpdateLock is still held.
        /// </summary>
        public event EventHandler FolderChanged;

        /// <summary>
        /// Raised through OnAsyncProcessingCompleted on the task scheduler, not on the thread that
        /// changed the grid.
        /// </summary>
        public event EventHandler AsyncProcessingCompleted;

        /// <summary>
        /// The column events are raised synchronously around clearing and around loading columns,
        /// so each folder load raises two start-and-complete pairs.
        /// </summary>
        public event EventHandler AsyncColumnUpdateStarted;

        public event EventHandler AsyncColumnUpdateCompleted;

        /// <summary>
        /// Begin and end are raised as a pair inside GridUpdateLock around each batch of grid
        /// changes, so a listener sees one batch at a time.
        /// </summary>
        public event EventHandler GridDataBeginUpdate;

        public event EventHandler GridDataEndUpdate;

        /// <summary>
        /// Raised for every SearchEvent; the event arguments are not passed on.
        /// </summary>
        public event EventHandler ShowSearchPanel;

        /// <summary>
        /// Raised synchronously on the thread that is running the folder load.
        /// </summary>
        private void OnFolderChanged()
        {
            if (FolderChanged != null)
            {
                FolderChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Does nothing when no listener is attached; otherwise each call schedules one separate
        /// raise.
        /// </summary>
        private void OnAsyncProcessingCompleted()
        {
            if (AsyncProcessingCompleted != null)
            {
                // Raised on the injected scheduler rather than inline, so listeners run there and
                // not on the caller's thread while it holds GridUpdateLock.
                var dashboardUpdateTask = new System.Threading.Tasks.Task(() => AsyncProcessingCompleted(this, EventArgs.Empty));
                dashboardUpdateTask.Start(_taskScheduler);
            }
        }

        /// <summary>
        /// Synchronous raise; no listener means nothing happens.
        /// </summary>
        private void OnAsyncColumnUpdateStarted()
        {
            if (AsyncColumnUpdateStarted != null)
            {
                AsyncColumnUpdateStarted(this, EventArgs.Empty);
            }
        }

        private void OnAsyncColumnUpdateCompleted()
        {
            if (AsyncColumnUpdateCompleted != null)
            {
                AsyncColumnUpdateCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The search arguments are ignored; only the fact that a search was requested reaches the
        /// view.
        /// </summary>
        private void OnSearchEvent(SearchEventArgs args)
        {
            if (ShowSearchPanel != null)
            {
                ShowSearchPanel(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each flag maps to one enabled property, so a later event without a flag enables that
        /// button again. Login also sets both to true, overriding an earlier disable.
        /// </summary>
        private void OnDisableClientFeatureEvent(DisableClientFeatureEventArgs args)
        {
            OpenTaskEnabled = !args.Features.HasFlag(DisableFeatureFlags.OpenButton);
            ExportEnabled = !args.Features.HasFlag(DisableFeatureFlags.ExportButton);
        }

        /// <summary>
        /// The thread option picks where each handler runs: grid-changing handlers run in the
        /// background and take GridUpdateLock, while handlers that touch command state run on the
        /// user interface thread.
        /// </summary>
        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<ShutdownEvent>().Subscribe(OnShutdownEvent, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<ShuttingDownEvent>().Subscribe(OnShuttingDown, _threadOptionProvider.Publisher);
            _eventAggregator.GetEvent<FolderSelectedEvent>().Subscribe(OnSelectedFolderChanged, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<SettingsClosedEvent>().Subscribe(OnSettingsClosed, _threadOptionProvider.Background);
            // The refresh arguments are ignored; the current folder is reloaded as if selected
            // again.
            _eventAggregator.GetEvent<RefreshEvent>().Subscribe(x => ReloadCurrentFolder(null), _threadOptionProvider.Background);
            // Opening is re-enabled after a failed open, after a task opens, and when the
            // open-task window closes.
            _eventAggregator.GetEvent<OpenFailedEvent>().Subscribe(x => OpenTaskEnabled = true, _threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<RecallTasksEvent>().Subscribe(OnRecall, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<UnlockTasksEvent>().Subscribe(OnUnlock, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<DeleteTasksEvent>().Subscribe(OnDelete, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<CancelOutboxTasksEvent>().Subscribe(OnCancelOutbox, _threadOptionProvider.Background);
            // The filter limits this handler to close events aimed at the open-task window; the
            // true argument keeps a strong reference to the subscriber.
            _eventAggregator.GetEvent<CloseWindowEvent>().Subscribe(x => OpenTaskEnabled = true, _threadOptionProvider.UserInterface, true, x => x.Target == CloseWindowTarget.OpenTaskWindow);
            _eventAggregator.GetEvent<TaskOpenedEvent>().Subscribe(x => OpenTaskEnabled = true, _threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<SearchEvent>().Subscribe(OnSearchEvent, _threadOptionProvider.UserInterface);
            // No thread option is given, so this handler runs on the default thread option for
            // Prism subscriptions, the publisher's thread.
            _eventAggregator.GetEvent<RecorderOpenedEvent>().Subscribe(x => OpenTaskEnabled = true /* Just to return back to normal state */);
            _eventAggregator.GetEvent<DisableClientFeatureEvent>().Subscribe(OnDisableClientFeatureEvent, _threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<ShowSplitEvent>().Subscribe(OnSplitTask, _threadOptionProvider.UserInterface);
            // Split-voice deletion removes the row in the background under the grid lock.
            _eventAggregator.GetEvent<SplitVoiceTaskDeletedEvent>().Subscribe(OnSplitVoiceTaskDeleted, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<SearchToggleEvent>().Subscribe(OnSearchToggle, _threadOptionProvider.Publisher);
            // When rights change, the folder is reloaded first and then button visibility is
            // updated, in the order the two handlers are attached.
            _userRightService.RightsModified += ReloadCurrentFolder;
            _userRightService.RightsModified += UserRightService_RightsModified;
            // The healthcare and search toggles run on the publisher's thread, so navigation is
            // requested before the publish call returns.
            _eventAggregator.GetEvent<HealthcareEvent>().Subscribe(OnHealthcareToggle, _threadOptionProvider.Publisher);
            _eventAggregator.GetEvent<TaskMergedEvent>().Subscribe(OnTaskMerged, _threadOptionProvider.UserInterface);
            // These handlers are async void lambdas, so exceptions must be caught inside the
            // wrappers; otherwise they would escape unobserved.
            _eventAggregator.GetEvent<TasksRecalledEvent>().Subscribe(async args => await OnTaskRecalledWithExceptionHandling(args));
            _eventAggregator.GetEvent<TaskSplitEvent>().Subscribe(async args => await OnTaskSplitWithExceptionHandling(args));
        }

        /// <summary>
        /// Turning search off navigates the content region back to this grid; turning it on does
        /// nothing here.
        /// </summary>
        private void OnSearchToggle(SearchToggleEventArgs args)
        {
            if (!args.ToggledOn)
            {
                _regionManager.Regions[RegionNames.ContentRegion].RequestNavigate(TaskGridUri);
            }
        }

        /// <summary>
        /// Same rule as the search toggle: only switching healthcare off returns the content region
        /// to the grid.
        /// </summary>
        private void OnHealthcareToggle(HealthcareToggleEventArgs args)
        {
            if (!args.ToggledOn)
            {
                _regionManager.Regions[RegionNames.ContentRegion].RequestNavigate(TaskGridUri);
            }
        }

        /// <summary>
        /// Settings closing reloads the folder only when the settings asked for it, for instance
        /// after a change that alters the grid.
        /// </summary>
        private void OnSettingsClosed(SettingsClosedEventArgs args)
        {
            if (args.RequiresCurrentFolderRefresh)
            {
                ReloadCurrentFolder(null);
            }
        }

        /// <summary>
        /// Publishes only CanUnlockTask; the other fields of the event arguments keep their
        /// defaults.
        /// </summary>
        private void UpdateUnlockVisibility()
        {
            _eventAggregator.GetEvent<TaskModifiedEvent>().Publish(new TaskModifiedEventArgs { CanUnlockTask = CanExecuteUnlock() });
        }

        /// <summary>
        /// Removes the deleted row under the grid lock, but neither refreshes the summary counts
        /// nor recomputes selection state.
        /// </summary>
        private void OnSplitVoiceTaskDeleted(SplitVoiceTaskDeletedEventArgs args)
        {
            lock (GridUpdateLock)
            {
                if (GridDataBeginUpdate != null)
                {
                    GridDataBeginUpdate(this, EventArgs.Empty);
                }

                RemoveTask(args.TaskId);

                if (GridDataEndUpdate != null)
                {
                    GridDataEndUpdate(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// The sender is ignored, which lets the same method serve RightsModified and RefreshEvent.
        /// Before any folder is chosen _currentFolder is null, and the reload does nothing.
        /// </summary>
        private void ReloadCurrentFolder(object sender)
        {
            OnSelectedFolderChanged(_currentFolder);
        }

        /// <summary>
        /// Passes false for folderTypeChanged, so the column preferences are saved synchronously
        /// before this handler returns.
        /// </summary>
        private void OnShutdownEvent(ShutdownEventArgs obj)
        {
            StoreColumnPreferences(Columns.ToArray(), false);
        }

        /// <summary>
        /// Enables open and export and attaches the task and folder notices. Logging in a second
        /// time without a ShuttingDownEvent in between attaches the handlers a second time.
        /// </summary>
        private void OnLoggedIn(LoggedInEventArgs loggedInEvent)
        {

            OpenTaskEnabled = true;
            ExportEnabled = true;

            // Task and folder change notifications are attached only after login, and detached
            // again on shutting down.
            _folderService.TasksAddedToFolders += OnTaskAddedToFolder;
            _taskService.TasksUpdated += OnTaskUpdated;
            _folderService.TasksRemovedFromFolders += OnTaskRemovedFromFolder;
            // The drag right is read at login; each folder load reads it again.
            CanDrag = _userRightService.UserHasRight(PelriRo.UserRights.DragDropSecs);

            // Failed tasks are retried at every login, whatever the connection flag says.
            _taskService.RetryAllFailed();

        }

        /// <summary>
        /// Runs on the publisher's thread, so the service handlers are detached before the
        /// shutting-down publish returns.
        /// </summary>
        private void OnShuttingDown(ShuttingDownEventArgs args)
        {
            _folderService.TasksAddedToFolders -= OnTaskAddedToFolder;
            _taskService.TasksUpdated -= OnTaskUpdated;
            _folderService.TasksRemovedFromFolders -= OnTaskRemovedFromFolder;
        }

        /// <summary>
        /// Only entries whose key equals the current folder are applied; unlike removal, an add
        /// reported against the Local parent is not mapped to a child folder.
        /// </summary>
        private void OnTaskAddedToFolder(object sender, IDictionary<Folder, IList<Task>> folders, Guid updateId)
        {

            lock (GridUpdateLock)
            {
                if (GridDataBeginUpdate != null)
                {
                    GridDataBeginUpdate(this, EventArgs.Empty);
                }

                foreach (var folder in folders)
                {
                    // A null task list for the current folder is skipped entirely, including the
                    // summary refresh.
                    if (folder.Key.Equals(_currentFolder) && folder.Value != null)
                    {
                        foreach (var task in folder.Value)
                        {
                            // Any existing row for the task is removed first, so a repeated add
                            // notice replaces the row instead of duplicating it. The new row is
                            // inserted in the order set by the folder type.
                            RemoveTask(task.Id);
                            Tasks.InsertInOrder(_taskViewModelFactory.Create(task), CurrentFolderType);
                        }
                        UpdateTaskSummaryInformation();

                        // The completion event is raised only when tasks actually arrived. The
                        // summary is refreshed even for an empty list.
                        if (folder.Value.Any())
                        {
                            OnAsyncProcessingCompleted();
                        }
                    }
                }

                if (GridDataEndUpdate != null)
                {
                    GridDataEndUpdate(this, EventArgs.Empty);
                }
            }
        }



        /// <summary>
        /// Even when none of the updated tasks are in the grid, selection state, summary,
        /// completion event and unlock visibility are still refreshed. For example, five updates
        /// for tasks in other folders change no rows but still republish everything.
        /// </summary>
        private void OnTaskUpdated(object sender, IList<Task> tasks, Guid updateId)
        {


            lock (GridUpdateLock)
            {
                if (GridDataBeginUpdate != null)
                {
                    GridDataBeginUpdate(this, EventArgs.Empty);
                }

                foreach (var task in tasks)
                {
                    // Only tasks already in the grid are updated; updates for tasks in other
                    // folders are ignored.
                    if (Tasks.Any(x => x.Id.Equals(task.Id)))
                    {
                        // Update is applied to every row with the id, so duplicate rows for the
                        // same task stay in step.
                        Tasks.Where(x => x.Id.Equals(task.Id)).ForEach(x => x.Update(task));
                    }
                }

                // Selection-dependent state is recomputed after updates, because a task's status
                // change can change which actions are allowed.
                SelectedTasksChanged();
                UpdateTaskSummaryInformation();
                OnAsyncProcessingCompleted();
                UpdateUnlockVisibility();

                if (GridDataEndUpdate != null)
                {
                    GridDataEndUpdate(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Summary and completion are refreshed on every removal notice, whether or not any row was
        /// removed. Selection-dependent state is not recomputed here.
        /// </summary>
        private void OnTaskRemovedFromFolder(object sender, IDictionary<Folder, IList<Guid>> folders, Guid updateId)
        {
            lock (GridUpdateLock)
            {
                if (GridDataBeginUpdate != null)
                {
                    GridDataBeginUpdate(this, EventArgs.Empty);
                }

                foreach (var folder in folders)
                {
                    RemoveTasks(folder);
                }

                UpdateTaskSummaryInformation();
                OnAsyncProcessingCompleted();

                if (GridDataEndUpdate != null)
                {
                    GridDataEndUpdate(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Removes every listed id when the entry matches the current folder; ids not present in
        /// the grid are ignored.
        /// </summary>
        private void RemoveTasks(KeyValuePair<Folder, IList<Guid>> folder)
        {
            if (IsCurrentFolder(folder))
            {
                foreach (var task in folder.Value)
                {
                    RemoveTask(task);
                }
            }
        }

        /// <summary>
        /// Example: with the current folder's ParentId equal to Local, a notice keyed on the Local
        /// folder removes matching rows here too. With no current folder nothing matches.
        /// </summary>
        private bool IsCurrentFolder(KeyValuePair<Folder, IList<Guid>> folder)
        {
            // A removal notice for the Local folder also counts as the current folder when the
            // current folder sits directly under Local. This is how removals reported against the
            // parent reach a child folder's grid.
            return _currentFolder != null && (folder.Key.Equals(_currentFolder) || folder.Key.Id.Equals(PelriRo.Folders.Local) && _currentFolder.ParentId.Equals(PelriRo.Folders.Local));
        }

        /// <summary>
        /// Matching rows are copied to a list first, so Tasks is not enumerated while rows are
        /// removed from it.
        /// </summary>
        private bool RemoveTask(Guid taskId)
        {
            return Tasks.RemoveAll(Tasks.Where(x => x.Id.Equals(taskId)).ToList());
        }

        /// <summary>
        /// Runs on the user interface thread and removes the merged task's row; no begin or end
        /// update events and no summary refresh follow.
        /// </summary>
        private void OnTaskMerged(TaskMergedEventArgs taskMergedEventArgs)
        {
            RemoveTask(taskMergedEventArgs.TaskId);
        }

        /// <summary>
        /// Expects RecalledTasks to map encounter ids to recalled task ids. A null args, a null map
        /// or a null id list is skipped, and outside healthcare nothing is sent.
        /// </summary>
        internal async System.Threading.Tasks.Task OnTaskRecalled(TasksRecalledEventArgs args)
        {

            if (IsHealthcareEnvironment)
            {
                if (args?.RecalledTasks != null)
                {
                    foreach (var groupedResult in args.RecalledTasks)
                    {
                        // Every delete request for this group carries the same encounter id, one
                        // per task id in its list.
                        string encounterId = groupedResult.Key;
                        if (groupedResult.Value != null)
                        {
                            foreach (Guid task in groupedResult.Value)
                            {
                                // One delete request per recalled task, awaited one after another,
                                // so a failure stops the remaining deletes. The wrapper logs that
                                // failure.
                                var lastActionedBy = new HealthcareTaskActionedBy
                                {
                                    EncounterId = encounterId,
                                    TaskId = task
                                };

                                {
                                    await _healthcareService.DeleteLastActionedByAsync(lastActionedBy);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only through OnTaskSplitWithExceptionHandling, which logs any exception, including
        /// one thrown here before the first await.
        /// </summary>
        internal async System.Threading.Tasks.Task OnTaskSplit(TaskSplitEventArgs args)
        {
            // The split is recorded only in healthcare, with a parent session and an encounter id
            // attribute present. A null encounter value is stored as an empty string.
            if (IsHealthcareEnvironment && args.ParentSessionId != System.Guid.Empty
                && args.TaskParameters?.CustomAttributes != null
                && args.TaskParameters.CustomAttributes.ContainsKey("field_encounterid"))
            {
                var currentHealthcareTaskActionedBy = new HealthcareTaskActionedBy
                {
                    TaskId = args.ParentSessionId,
                    EncounterId = (args.TaskParameters.CustomAttributes["field_encounterid"]) ?? "",
                    CreatedOnBehalfOfName = args.TaskParameters.CreateOnBehalfOfName,
                    CreatedOnBehalfOf = args.TaskParameters.CreateOnBehalfOf.ToString()
                };

                {
                    await _healthcareService.SplitLastActionedByAsync(currentHealthcareTaskActionedBy);
                }
            }
        }

        /// <summary>
        /// A null folder is ignored. Otherwise the steps run in a fixed order: record the folder,
        /// save old column preferences, clear, load columns then tasks, then refresh summary and
        /// button visibility.
        /// </summary>
        private void OnSelectedFolderChanged(Folder folder)
        {
            if (folder != null)
            {
                // Shared with the add, update and remove handlers, so a folder reload never
                // interleaves with incremental grid changes arriving on background threads.
                lock (GridUpdateLock)
                {
                    if (GridDataBeginUpdate != null)
                    {
                        GridDataBeginUpdate(this, EventArgs.Empty);
                    }

                    // The name and folder are set before the column save, but the save uses the
                    // old columns still held in Columns.
                    FolderName = folder.Name;
                    _currentFolder = folder;
                    // Compared before CurrentFolderType is overwritten; this value decides how
                    // StoreColumnPreferences runs.
                    var folderTypeChanged = CurrentFolderType != folder.FolderType;
                    CurrentFolderId = folder.Id;
                    CurrentFolderType = folder.FolderType;
                    IsUserFolder = folder.IsUserFolder;

                    // The old folder's column preferences must be saved before ClearColumns
                    // removes them. On the first load there is nothing to save.
                    if (Columns.Count > 0)
                    {
                        StoreColumnPreferences(Columns.ToArray(), folderTypeChanged);
                    }

                    // IsLoading stays true only during the synchronous load, on the same
                    // background thread.
                    IsLoading = true;
                    ClearTasks();
                    ClearColumns();
                    // Column and task loading happen while GridUpdateLock is held, so incremental
                    // notices wait until the load finishes.
                    LoadColumnsAndTasks(folder);
                    IsLoading = false;

                    // FolderChanged fires before the summary and button updates, so listeners see
                    // the new rows but old summary values.
                    OnFolderChanged();
                    UpdateTaskSummaryInformation();
                    UpdateSplitButtonVisibility();
                    UpdatePreviewButtonVisibility();

                    if (GridDataEndUpdate != null)
                    {
                        GridDataEndUpdate(this, EventArgs.Empty);
                    }
                }

                // Dragging is turned off for the draft, completed and outbox folders and for the
                // failed and author center folder types. Elsewhere it follows the drag-drop right.
                if (folder.Id == PelriRo.Folders.Draft ||
                    folder.Id == PelriRo.Folders.Completed ||
                    folder.Id == PelriRo.Folders.Outbox ||
                    CurrentFolderType == TalraLioFolderType.FailedCenterSecs ||
                    CurrentFolderType == TalraLioFolderType.AuthorCenterSecs)
                {
                    // The drag state is set after the lock is released.
                    CanDrag = false;
                }
                else
                {
                    // The drag-drop right is checked again here, because rights may have changed
                    // since login.
                    CanDrag = _userRightService.UserHasRight(PelriRo.UserRights.DragDropSecs);
                }
            }
        }

        /// <summary>
        /// Catches every exception from the recall follow-up and logs it, so the async lambda in
        /// SubscribeToEvents never rethrows.
        /// </summary>
        private async System.Threading.Tasks.Task OnTaskRecalledWithExceptionHandling(TasksRecalledEventArgs args)
        {
            try
            {
                await OnTaskRecalled(args);
            }
            catch (Exception e)
            {
                _loggerService.Error(e, "OnTaskRecalled failed");
            }
        }

        /// <summary>
        /// Catches every exception from the split follow-up and logs it, in the same way as the
        /// recall wrapper.
        /// </summary>
        private async System.Threading.Tasks.Task OnTaskSplitWithExceptionHandling(TaskSplitEventArgs args)
        {
            try
            {
                await OnTaskSplit(args);
            }
            catch (Exception e)
            {
                _loggerService.Error(e, "OnTaskSplit failed");
            }
        }

        /// <summary>
        /// Exposes the session's logger; the recall action logs through this property.
        /// </summary>
        public ILoggerService Logger => _loggerService;

        /// <summary>
        /// Created on first read; its CanExecute is re-queried when OpenTaskEnabled changes.
        /// </summary>
        public ICommand OpenTaskCommand
        {
            get { return _openTaskCommand ?? (_openTaskCommand = new DelegateCommand<object>(OnOpenTask, CanExecuteOpenTask)); }
        }

        /// <summary>
        /// Anything other than an ITaskViewModel is ignored. The open itself runs in a task on the
        /// scheduler, not on the calling thread.
        /// </summary>
        private void OnOpenTask(object clickedObject)
        {
            var task = clickedObject as ITaskViewModel;

            if (task != null)
            {
                var openTask = new System.Threading.Tasks.Task(() => OpenTask(task.TaskModel));
                openTask.Start(_taskScheduler);
            }
        }

        private bool CanExecuteOpenTask(object arg)
        {
            // Open needs exactly one selected task, the enabled flag set, and a folder the open
            // helper accepts.
            return OpenTaskEnabled && SelectedTasks.Count == 1 && _taskVerificationFactory.VerificationHelper<IOpenHelper>().VerifyFolder(CurrentFolderType);
        }

        /// <summary>
        /// Private; every assignment raises CanExecuteChanged on the open command, even when the
        /// value is unchanged.
        /// </summary>
        private bool OpenTaskEnabled
        {
            get { return _openTaskEnabled; }
            set
            {
                _openTaskEnabled = value;
                ((DelegateCommand<object>)OpenTaskCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A null model is logged and nothing else happens; the open flag is not touched in that
        /// case.
        /// </summary>
        private void OpenTask(Task task)
        {
            if (task == null)
            {
                _loggerService.Error("The task requested for open was NULL");
                return;
            }

            // The open button stays disabled while the helper runs, which stops a second open from
            // starting.
            IsLoading = true;
            OpenTaskEnabled = false;
            _taskVerificationFactory.VerificationHelper<IOpenHelper>().Action(task);
            IsLoading = false;
            OpenTaskEnabled = true;
        }

        /// <summary>
        /// Created on first read, with CanExecutePreviewTask as its guard.
        /// </summary>
        public ICommand PreviewTaskCommand
        {
            get { return _previewTaskCommand ?? (_previewTaskCommand = new DelegateCommand<object>(OnPreviewTask, CanExecutePreviewTask)); }
        }

        /// <summary>
        /// As with open, a non-task parameter is ignored and the preview runs on the scheduler.
        /// </summary>
        private void OnPreviewTask(object clickedObject)
        {
            var task = clickedObject as ITaskViewModel;

            if (task != null)
            {
                var previewTask = new System.Threading.Tasks.Task(() => PreviewTask(task.TaskModel));
                previewTask.Start(_taskScheduler);
            }
        }

        /// <summary>
        /// The factory's preview helper performs the action; the injected _taskPreviewHelper only
        /// decides visibility. A non-null result is an error code passed on to the dispatcher.
        /// </summary>
        private void PreviewTask(Task task)
        {
            if (task == null)
            {
                _loggerService.Error("The task requested for preview was NULL");
                return;
            }

            IsLoading = true;

            // Open the preview task
            var taskActionResult = _taskVerificationFactory.VerificationHelper<ITaskPreviewHelper>()
                .Action(task);

            if (taskActionResult != null)
            {
                _notificationDispatcher.DispatchTaskError(task, taskActionResult.Value, TaskAction.Preview);
            }

            IsLoading = false;
        }

        /// <summary>
        /// Checks only connection and single selection; whether the folder supports preview is
        /// handled by IsPreviewTaskVisible.
        /// </summary>
        private bool CanExecutePreviewTask(object clickedObject)
        {
            return _isConnected && SelectedTasks.Count == 1;
        }

        /// <summary>
        /// Hidden for any selection other than exactly one task, or with no folder; otherwise the
        /// preview helper decides from the folder type.
        /// </summary>
        private void UpdatePreviewButtonVisibility()
        {
            if (SelectedTasks.Count != 1 || _currentFolder == null)
            {
                IsPreviewTaskVisible = false;
                return;
            }

            IsPreviewTaskVisible = _taskPreviewHelper.ShouldPreviewButtonBeVisible(_currentFolder.FolderType);
        }

        /// <summary>
        /// Created on first read; CanExecuteShowDetails receives the clicked row as its parameter.
        /// </summary>
        public ICommand ShowDetailsCommand
        {
            get { return _showDetailsCommand ?? (_showDetailsCommand = new DelegateCommand<object>(OnShowDetails, CanExecuteShowDetails)); }
        }

        /// <summary>
        /// Only a failed task with non-blank details produces a notification; every other case
        /// returns silently.
        /// </summary>
        private void OnShowDetails(object clickedObject)
        {
            var task = clickedObject as ITaskViewModel;

            if (task?.TaskModel == null || !task.TaskModel.Failed)
            {
                return;
            }

            var details = GetFailureDetails(task.TaskModel);
            if (string.IsNullOrWhiteSpace(details))
            {
                return;
            }

            // Present the failed task details
            _eventAggregator.GetEvent<NotificationEvent>().Publish(new ErrorNotification
            {
                Title = Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                Caption = Resources.FailedTaskDetailsLabel,
                Content = Resources.FailedTaskDetailsSummary,
                MoreInformationText = details,
                CanDiscard = CanDiscardFailedTaskLocalChanges(task.TaskModel),
                MessageType = MessageType.Warning,
                Callback = notification => OnFailedTaskDetailsClosed(task.TaskModel, notification as ErrorNotification)
            });
        }

        private static bool CanDiscardFailedTaskLocalChanges(Task task)
        {
            // Discarding local changes is not offered for draft or send-state tasks.
            return task?.Status?.Id != PelriRo.DictationState.Draft &&
                task?.Status?.Id != PelriRo.DictationState.Send;
        }

        /// <summary>
        /// Results other than Retry and Discard, such as a plain close, do nothing.
        /// </summary>
        private void OnFailedTaskDetailsClosed(Task task, ErrorNotification notification)
        {
            if (task == null || notification == null)
            {
                return;
            }

            if (notification.Result == ErrorNotificationResult.Retry)
            {
                _loggerService.Info($"Failed task notification closed with retry requested for task {task.Id}");
                // The retry runs on the scheduler through the model overload of RetryFailedTask,
                // which logs and reports its own failures.
                var retryTask = new System.Threading.Tasks.Task(() => RetryFailedTask(task));
                retryTask.Start(_taskScheduler);
                return;
            }

            if (notification.Result == ErrorNotificationResult.Discard)
            {
                _loggerService.Info($"Failed task notification closed with discard requested for task {task.Id}");
                PublishDiscardFailedTaskLocalChangesConfirmation(task);
            }
        }

        /// <summary>
        /// Discarding asks for a second confirmation before anything is changed.
        /// </summary>
        private void PublishDiscardFailedTaskLocalChangesConfirmation(Task task)
        {
            _eventAggregator.GetEvent<ConfirmationEvent>().Publish(
                new DetailedConfirmation
                {
                    Title = Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                    Caption = Resources.FailedTaskDiscardConfirmationTitle,
                    Content = Resources.FailedTaskDiscardConfirmationContent,
                    MessageType = MessageType.Question,
                    Callback = confirmation => OnDiscardFailedTaskLocalChangesConfirmed(task, confirmation as DetailedConfirmation)
                });
        }

        /// <summary>
        /// A null or declined confirmation leaves the task as it is.
        /// </summary>
        private void OnDiscardFailedTaskLocalChangesConfirmed(Task task, DetailedConfirmation confirmation)
        {
            if (task == null || confirmation?.Confirmed != true)
            {
                return;
            }

            DiscardFailedTaskLocalChanges(task);
        }

        private void DiscardFailedTaskLocalChanges(Task task)
        {
            _loggerService.Info($"Discard confirmed for failed task {task.Id}; retrieving latest task data");

            // Discarding means re-fetching the server copy of the task; the local failed state is
            // replaced by what the retrieve returns.
            _taskService.Retrieve(task.Id);
        }

        /// <summary>
        /// True only for a failed task row; a null or non-task parameter gives false.
        /// </summary>
        private bool CanExecuteShowDetails(object clickedObject)
        {
            return (clickedObject as ITaskViewModel)?.TaskModel?.Failed ?? false;
        }
        /// <summary>
        /// No CanExecute delegate is given, so the close command can always execute.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new DelegateCommand<BeginShutdownEventArgs>(OnClose)); }
        }
        
        /// <summary>
        /// Registered on the global close command in the constructor, so every application shutdown
        /// request passes through this outbox check.
        /// </summary>
        private void OnClose(BeginShutdownEventArgs args)
        {
            // A close already cancelled by another handler is left alone, so this handler never
            // asks about the outbox in that case.
            if (!args.CancelArgs.Cancel)
            {
                // The outbox count is read synchronously from the folder service on each close
                // request.
                var outboxCount = _folderService.GetMainCount(PelriRo.Folders.Outbox);

                // Closing is blocked only while the outbox holds tasks and the user has not
                // already confirmed. Once confirmed, the flag stays set for the life of this view
                // model, so a later close request goes through without asking again.
                args.CancelArgs.Cancel = !_userConfirmedOutboxClose && outboxCount.Count > 0;

                // Failed sends are retried whenever the outbox count reports errors, whether or
                // not the close is blocked.
                if (outboxCount.HasErrors)
                {
                    _taskService.RetryAllFailed();
                }

                // The confirmation is shown only when this handler cancelled the close; the
                // callback later restarts shutdown through args.Callback.
                if (args.CancelArgs.Cancel)
                {
                    _eventAggregator.GetEvent<ConfirmationEvent>().Publish(new DetailedConfirmation
                    {
                        Title = Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                        Caption = Resources.TasksInOutboxCaption,
                        Content = Resources.TasksInOutboxContent,
                        MessageType = MessageType.Question,

                        Callback = notification =>
                        {
                            // Only an explicit confirmation sets the flag and restarts shutdown
                            // through args.Callback. A declined or dismissed dialog leaves the
                            // close cancelled.
                            if (notification is DetailedConfirmation confirmation && confirmation.Confirmed)
                            {
                                _userConfirmedOutboxClose = true;
                                args.Callback();
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Created on first read; CanExecuteRecall guards it.
        /// </summary>
        public ICommand RecallCommand
        {
            get { return _recallCommand ?? (_recallCommand = new DelegateCommand(OnRecall, CanExecuteRecall)); }
        }

        /// <summary>
        /// The recall event's arguments are ignored; the current selection is recalled.
        /// </summary>
        private void OnRecall(RecallTasksEventArgs obj)
        {
            OnRecall();
        }

        /// <summary>
        /// The connection check happens on the caller's thread, before any background work starts.
        /// </summary>
        private void OnRecall()
        {
            if (!_isConnected)
            {
                _notificationDispatcher.DispatchTaskError(null, ErrorCode.NotConnected, TaskAction.Recall);
                return;
            }

            // The recall work runs on the scheduler, so the connection may drop after the check;
            // the catch below handles that case.
            var recallTask = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    var actionHelper = _taskVerificationFactory.VerificationHelper<IRecallHelper>();

                    var errors = new List<Tuple<string, ErrorCode>>();
                    // The selection is copied before the loop, so a selection change during the
                    // background run does not alter which tasks get recalled.
                    var selectedTasks = SelectedTasks.Select(t => t.TaskModel).ToList();

                    foreach (var task in selectedTasks)
                    {
                        // A null result means the task was recalled; a value is that task's error
                        // code.
                        var result = _taskActionManager.ActionTask(task, actionHelper);
                        if (result != null)
                        {
                            errors.Add(Tuple.Create(task.Title, result.Value));
                        }
                    }

                    // The recalled event is published when at least one task succeeded. With 3
                    // selected and 1 error, the event is still raised.
                    if (errors.Count < selectedTasks.Count)
                    {
                        var recalledTasksEventArgs = new TasksRecalledEventArgs();

                        // Only tasks carrying an encounter id are grouped, so the event may hold
                        // fewer tasks than were recalled. Outside healthcare the event has no
                        // RecalledTasks, and OnTaskRecalled then does nothing.
                        if (IsHealthcareEnvironment)
                        {
                            // Dictionary with encounter IDs as keys,
                            // and lists of related recalled tasks as values.
                            recalledTasksEventArgs.RecalledTasks = selectedTasks
                                .Where(x => x.CustomAttributes.ContainsKey("field_encounterid"))
                                .GroupBy(x => x.CustomAttributes["field_encounterid"])
                                .ToDictionary(group => group.Key, group => group.Select(item => item.Id).ToList());
                        }

                        _eventAggregator.GetEvent<TasksRecalledEvent>().Publish(recalledTasksEventArgs);
                    }

                    // With one error, the three listed codes are shown with their code and no
                    // task; any other single code gets the generic recall message.
                    if (errors.Count > 0)
                    {
                        if (errors.Count == 1)
                        {
                            switch (errors[0].Item2)
                            {
                                case ErrorCode.NotAllRecorded:
                                    _notificationDispatcher.DispatchTaskError(null, ErrorCode.NotAllRecorded, TaskAction.Recall);
                                    break;
                                case ErrorCode.DifferentSenderRecall:
                                    _notificationDispatcher.DispatchTaskError(null, ErrorCode.DifferentSenderRecall, TaskAction.Recall);
                                    break;
                                case ErrorCode.TaskUpdated:
                                    _notificationDispatcher.DispatchTaskError(null, ErrorCode.TaskUpdated, TaskAction.Recall);
                                    break;
                                default:
                                    _notificationDispatcher.DispatchTaskError(TaskAction.Recall);
                                    break;
                            }
                        }
                        else
                        {
                            // Multiple error codes
                            string details = string.Join(", ", errors.Select(x => $"{x.Item1}: {x.Item2}"));
                            Logger.Error("Multiple errors occurred during recall: " + details);
                            _notificationDispatcher.DispatchTaskError(TaskAction.Recall);
                        }
                    }
                }
                catch (TalraLio.Client.API.Comms.DisconnectedException)
                {
                    _notificationDispatcher.DispatchTaskError(null, ErrorCode.NotConnected, TaskAction.Recall);
                }
            });
            recallTask.Start(_taskScheduler);
        }

        /// <summary>
        /// Example: with two selected tasks where the first fails VerifyTask and the second passes,
        /// recall is allowed. An empty selection, or a missing right or folder, gives false.
        /// </summary>
        private bool CanExecuteRecall()
        {
            bool val = false;
            var actionHelper = _taskVerificationFactory.VerificationHelper<IRecallHelper>();

            // Recall is never offered while any selected task is awaiting split or already split,
            // even if other tasks in the selection could be recalled.
            if ((SelectedTasks.Count == 0) || (SelectedTasks.Any(x => x.TaskModel.Status.Id == TaskState.AwaitingSplit || x.TaskModel.Status.Id == TaskState.Split)))
            {
                return false;
            }
            else if (actionHelper.HasActionRight() && actionHelper.VerifyFolder(CurrentFolderType))
            {
                foreach (var selectedTask in SelectedTasks)
                {
                    val = actionHelper.VerifyTask(selectedTask.TaskModel);
                    if (val)
                    {
                        break;
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Returns the lazily created split command object itself.
        /// </summary>
        public ICommand SplitCommand
        {
            get { return _splitTaskCommandDelegates.Value; }
        }

        /// <summary>
        /// Runs on the user interface thread when a ShowSplitEvent arrives and executes the split
        /// command with a null parameter.
        /// </summary>
        private void OnSplitTask(ShowSplitEventArgs args)
        {
            SplitCommand.Execute(null);
        }

        /// <summary>
        /// No notice is raised when only the selection's statuses change; bindings see new values
        /// when the private setter runs on selection change or folder load.
        /// </summary>
        public bool IsSplitTaskVisible
        {
            get
            {
                // The getter hides Split while any selected task is awaiting split, whatever the
                // stored value says. The stored value only reflects folder and rights.
                if (SelectedTasks.Any(x => x.TaskModel.Status.Id == TaskState.AwaitingSplit))
                {
                    return false;
                }

                return _isSplitTaskVisible;
            }
            private set
            {
                _isSplitTaskVisible = value;
                OnPropertyChanged(() => IsSplitTaskVisible);
            }
        }

        /// <summary>
        /// Runs on folder load, rights change and selection change, each time writing the stored
        /// visibility and raising its notice.
        /// </summary>
        private void UpdateSplitButtonVisibility()
        {
            // Split stays visible whenever the split-now helper allows it for the folder type.
            // Otherwise visibility falls back to the voice-split right and folder check.
            if (_splitNowTaskHelper.IsActionVisible(_currentFolderType))
            {
                IsSplitTaskVisible = true;
            }
            else
            {
                IsSplitTaskVisible = _splitVoiceTaskHelper.HasActionRight() && _splitVoiceTaskHelper.VerifyFolder(_currentFolderType);
            }
        }

        /// <summary>
        /// Delegates to the split command's own CanExecute with a null parameter.
        /// </summary>
        private bool CanExecuteSplit()
        {
            return SplitCommand.CanExecute(null);
        }

        /// <summary>
        /// Returns the lazily created cancel-split command object.
        /// </summary>
        public ICommand CancelSplitCommand
        {
            get { return _cancelSplitTaskCommandDelegates.Value; }
        }

        /// <summary>
        /// Visibility follows the cancel-split command's CanExecute; enabled also requires a
        /// connection.
        /// </summary>
        public bool IsCancelSplitTaskVisible
        {
            get { return CancelSplitCommand.CanExecute(null); }
        }

        public bool IsCancelSplitTaskEnabled
        {
            get { return _isConnected && CancelSplitCommand.CanExecute(null); }
        }

        /// <summary>
        /// Created on first read; CanExecuteUnlock guards it and also feeds the selection event.
        /// </summary>
        public ICommand UnlockCommand
        {
            get { return _unlockCommand ?? (_unlockCommand = new DelegateCommand(OnUnlock, CanExecuteUnlock)); }
        }

        /// <summary>
        /// The unlock event's arguments are ignored; the current selection is unlocked.
        /// </summary>
        private void OnUnlock(UnlockTasksEventArgs obj)
        {
            OnUnlock();
        }

        /// <summary>
        /// A confirmation is shown when any selected task is open. With one task the message names
        /// who holds the lock; with more it uses the plural text.
        /// </summary>
        private void OnUnlock()
        {
            if (!_isConnected)
            {
                _notificationDispatcher.DispatchTaskError(null, ErrorCode.NotConnected, TaskAction.Unlock);
                return;
            }

            var selectedTasks = SelectedTasks.Select(x => x.TaskModel).ToList();

            if (selectedTasks.Any(t => t.Open))
            {
                _eventAggregator.GetEvent<ConfirmationEvent>().Publish(new DetailedConfirmation
                {
                    Title = Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                    Caption = selectedTasks.Count == 1 ? Resources.TaskLockedConfirmationCaption : Resources.TasksLockedConfirmationCaption,
                    Content = selectedTasks.Count == 1 ? string.Format(Resources.TaskLockedConfirmation, selectedTasks[0].LockedByName) : Resources.TasksLockedConfirmation,
                    Callback = Unlock,
                    MessageType = MessageType.Question

                });
            }
            else
            {
                Unlock();
            }
        }

        /// <summary>
        /// Confirmation callback: unlock proceeds only when the user confirmed.
        /// </summary>
        private void Unlock(IConfirmation confirmation)
        {
            if (confirmation.Confirmed)
            {
                Unlock();
            }
        }

        /// <summary>
        /// Unlock work runs on the scheduler; errors are reported from there.
        /// </summary>
        private void Unlock()
        {
            var unlockTask = new System.Threading.Tasks.Task(() =>
            {
                var actionHelper = _taskVerificationFactory.VerificationHelper<IUnlockHelper>();

                // The selection is read inside the background task, both here and in the count
                // check below, so it reflects SelectedTasks when the task runs, not when unlock
                // was asked for.
                var apiExceptions = _taskActionManager.ActionTasksEx(SelectedTasks.Select(x => x.TaskModel).ToList(), actionHelper);
                // Unlocked is published when at least one task succeeded. With a single error, the
                // task named in that error is found by matching its id inside the exception
                // message text.
                if (apiExceptions.Count < SelectedTasks.Count)
                {
                    _eventAggregator.GetEvent<TasksUnlockedEvent>().Publish(new TasksUnlockedEventArgs());
                }
                if (apiExceptions.Any())
                {
                    if (apiExceptions.Count == 1)
                    {
                        var error = apiExceptions.First().ErrorCode;
                        // A "task not locked" error gets the generic unlock message rather than a
                        // task-specific one.
                        if (error == ErrorCode.TaskNotLocked)
                        {
                            _notificationDispatcher.DispatchTaskError(TaskAction.Unlock);
                        }
                        else
                        {
                            var task = SelectedTasks.FirstOrDefault(t => apiExceptions.First().Message.Contains(t.Id.ToString()));
                            _notificationDispatcher.DispatchTaskError(task?.TaskModel, error, TaskAction.Unlock, null, apiExceptions.First());
                        }
                    }
                    else
                    {
                        // With several errors, a not-connected error in any of them decides the
                        // message shown. Otherwise the generic message is used.
                        if (apiExceptions.Any(x => x.ErrorCode == ErrorCode.NotConnected))
                        {
                            _notificationDispatcher.DispatchTaskError(null, ErrorCode.NotConnected, TaskAction.Unlock);
                        }
                        else
                        {
                            _notificationDispatcher.DispatchTaskError(TaskAction.Unlock);
                        }
                    }
                }
            });
            unlockTask.Start(_taskScheduler);
        }

        /// <summary>
        /// Allowed when at least one selected task passes the folder-and-task check, given the
        /// right and folder checks pass first.
        /// </summary>
        private bool CanExecuteUnlock()
        {
            bool val = false;
            var actionHelper = _taskVerificationFactory.VerificationHelper<IUnlockHelper>();

            if ((SelectedTasks.Count > 0) && (actionHelper.HasActionRight()) && (actionHelper.VerifyFolder(CurrentFolderType)))
            {
                foreach (var selectedTask in SelectedTasks)
                {
                    val = actionHelper.VerifyFolderAndTask(CurrentFolderType, selectedTask.TaskModel);
                    if (val)
                    {
                        break;
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Created on first read; CanExecuteCancelOutbox guards it.
        /// </summary>
        public ICommand CancelOutboxCommand
        {
            get { return _cancelOutboxCommand ?? (_cancelOutboxCommand = new DelegateCommand(OnCancelOutbox, CanExecuteCancelOutbox)); }
        }

        /// <summary>
        /// The event's arguments are ignored; the current selection is cancelled.
        /// </summary>
        private void OnCancelOutbox(CancelOutboxTasksEventArgs obj)
        {
            OnCancelOutbox();
        }

        /// <summary>
        /// Same flow as unlock: not-connected error, then confirmation when a selected task is
        /// open, then the background cancel.
        /// </summary>
        private void OnCancelOutbox()
        {
            if (!_isConnected)
            {
                _notificationDispatcher.DispatchTaskError(null, ErrorCode.NotConnected, TaskAction.CancelOutboxPublish);
                return;
            }

            var selectedTasks = SelectedTasks.Select(x => x.TaskModel).ToList();

            if (selectedTasks.Exists(t => t.Open))
            {
                _eventAggregator.GetEvent<ConfirmationEvent>().Publish(new DetailedConfirmation
                {
                    Title = Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                    Caption = selectedTasks.Count == 1 ? Resources.TaskLockedConfirmationCaption : Resources.TasksLockedConfirmationCaption,
                    Content = selectedTasks.Count == 1 ? string.Format(Resources.TaskLockedConfirmation, selectedTasks[0].LockedByName) : Resources.TasksLockedConfirmation,
                    Callback = CancelOutbox,
                    MessageType = MessageType.Question
                });
            }
            else
            {
                CancelOutbox();
            }
        }

        /// <summary>
        /// Confirmation callback: the cancel runs only when the user confirmed.
        /// </summary>
        private void CancelOutbox(IConfirmation confirmation)
        {
            if (confirmation.Confirmed)
            {
                CancelOutbox();
            }
        }

        /// <summary>
        /// The cancel runs in a background task; its selection is read when that task starts.
        /// </summary>
        private void CancelOutbox()
        {
            var outboxTask = new System.Threading.Tasks.Task(() =>
            {
                var actionHelper = _taskVerificationFactory.VerificationHelper<ICancelHelper>();

                var apiExceptions = _taskActionManager.ActionTasksEx(SelectedTasks.Select(x => x.TaskModel).ToList(), actionHelper);

                // Same rules as unlock: the canceled event fires if any task succeeded, and a
                // single error is tied to a task by finding its id in the message text.
                if (apiExceptions.Count < SelectedTasks.Count)
                {
                    _eventAggregator.GetEvent<TasksCanceledEvent>().Publish(new TasksCanceledEventArgs());
                }

                if (apiExceptions.Any())
                {
                    if (apiExceptions.Count == 1)
                    {
                        var error = apiExceptions[0].ErrorCode;
                        if (error == ErrorCode.TaskNotLocked)
                        {
                            _notificationDispatcher.DispatchTaskError(TaskAction.CancelOutboxPublish);
                        }
                        else
                        {
                            var task = SelectedTasks.FirstOrDefault(t => apiExceptions[0].Message.Contains(t.Id.ToString()));
                            _notificationDispatcher.DispatchTaskError(task?.TaskModel, error, TaskAction.CancelOutboxPublish, null, apiExceptions[0]);
                        }
                    }
                    else
                    {
                        if (apiExceptions.Any(x => x.ErrorCode == ErrorCode.NotConnected))
                        {
                            _notificationDispatcher.DispatchTaskError(null, ErrorCode.NotConnected, TaskAction.CancelOutboxPublish);
                        }
                        else
                        {
                            _notificationDispatcher.DispatchTaskError(TaskAction.CancelOutboxPublish);
                        }
                    }
                }
            });
            outboxTask.Start(_taskScheduler);
        }

        /// <summary>
        /// Same shape as CanExecuteUnlock, with the cancel helper: one passing task is enough.
        /// </summary>
        private bool CanExecuteCancelOutbox()
        {
            bool val = false;
            var actionHelper = _taskVerificationFactory.VerificationHelper<ICancelHelper>();

            if ((SelectedTasks.Count > 0) && (actionHelper.HasActionRight()) && (actionHelper.VerifyFolder(CurrentFolderType)))
            {
                foreach (var selectedTask in SelectedTasks)
                {
                    val = actionHelper.VerifyFolderAndTask(CurrentFolderType, selectedTask.TaskModel);
                    if (val)
                    {
                        break;
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Created on first read; CanExecuteRetry guards it.
        /// </summary>
        public ICommand RetryCommand
        {
            get { return _retryCommand ?? (_retryCommand = new DelegateCommand(OnRetry, CanExecuteRetry)); }
        }

        /// <summary>
        /// Every failed task in the selection is retried in turn on one background task; non-failed
        /// tasks are skipped.
        /// </summary>
        private void OnRetry()
        {
            var retryTask = new System.Threading.Tasks.Task(() =>
            {
                foreach (var task in SelectedTasks.Where(x => x.Failed))
                {
                    RetryFailedTask(task);
                }
            });
            retryTask.Start(_taskScheduler);
        }

        /// <summary>
        /// Unwraps the row's model; a null row becomes a null model, which the next overload
        /// ignores.
        /// </summary>
        private void RetryFailedTask(ITaskViewModel task)
        {
            RetryFailedTask(task?.TaskModel);
        }

        /// <summary>
        /// Each retry catches its own exception, logs it and shows the retry error, so the loop in
        /// OnRetry goes on to the next task.
        /// </summary>
        private void RetryFailedTask(Task task)
        {
            try
            {
                if (task == null)
                {
                    return;
                }

                _taskService.Retry(task.Id);
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex);
                _notificationDispatcher.DispatchTaskError(TaskAction.Retry);
            }
        }

        /// <summary>
        /// True when any selected task is failed; an empty selection gives false.
        /// </summary>
        private bool CanExecuteRetry()
        {
            bool val = false;

            foreach (var selectedTask in SelectedTasks)
            {
                val = selectedTask.Failed;

                if (val)
                {
                    break;
                }
            }

            return val;
        }


        /// <summary>
        /// Created on first read; CanExecuteDelete guards it.
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return _deleteCommand ?? (_deleteCommand = new DelegateCommand(OnDelete, CanExecuteDelete)); }
        }

        /// <summary>
        /// Reached from DeleteTasksEvent, which calls OnDelete directly; the command path checks
        /// CanExecuteDelete first.
        /// </summary>
        private void OnDelete(DeleteTasksEventArgs obj)
        {
            OnDelete();
        }

        /// <summary>
        /// A confirmation is always asked for first; nothing is deleted until its callback runs.
        /// </summary>
        private void OnDelete()
        {
            _eventAggregator.GetEvent<ConfirmationEvent>().Publish(new DetailedConfirmation
            {
                Title = Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                Caption = Resources.DeleteConfirmationTitle,
                Content = Resources.DeleteConfirmationDescription,
                Callback = Delete,
                MessageType = MessageType.Question
            });
        }

        /// <summary>
        /// The selection is read when the confirmation closes, not when the delete was asked for.
        /// The telemetry event is published whenever the user confirms, before the background
        /// delete finishes.
        /// </summary>
        private void Delete(INotification confirmation)
        {
            if (!(confirmation is DetailedConfirmation confirm) || !confirm.Confirmed)
            {
                return;
            }

            DeleteTasks(SelectedTasks.Select(x => x.TaskModel).ToList());
            _eventAggregator.GetEvent<TelemetryTaskDeletedEvent>().Publish(new TelemetryTaskDeletedEventArgs());
        }

        /// <summary>
        /// The list is captured by the background task; later selection changes do not affect which
        /// tasks are deleted.
        /// </summary>
        private void DeleteTasks(IList<Task> tasks)
        {
            // An empty or null list starts no background work and raises no error.
            if (tasks == null || tasks.Count == 0)
            {
                return;
            }
            var deleteTask = new System.Threading.Tasks.Task(() =>
            {
                var actionHelper = _taskVerificationFactory.VerificationHelper<IDeleteHelper>();

                // Results are grouped by error value, so each distinct error code is reported
                // once, not once per task. Successes carry no value and are skipped.
                _taskActionManager.ActionTasks(tasks, actionHelper).GroupBy(p => p.Value)
                    .Select(p => p.Key).ForEach(p =>
                    {
                        if (p.HasValue)
                        {
                            _notificationDispatcher.DispatchTaskError(null, p.Value, TaskAction.Delete);
                        }
                    });
            });
            deleteTask.Start(_taskScheduler);
        }

        /// <summary>
        /// Example: with three selected tasks where the second fails VerifyTask, the loop stops
        /// there and delete is refused.
        /// </summary>
        private bool CanExecuteDelete()
        {
            bool val = false;
            var actionHelper = _taskVerificationFactory.VerificationHelper<IDeleteHelper>();

            if ((SelectedTasks.Count > 0) && (actionHelper.HasActionRight()) && (actionHelper.VerifyFolder(CurrentFolderType)))
            {
                foreach (var selectedTask in SelectedTasks)
                {
                    // Delete needs every selected task to pass VerifyTask: the loop stops at the
                    // first failure. Recall and Unlock stop at the first success instead, so any
                    // one passing task is enough for them.
                    val = actionHelper.VerifyTask(selectedTask.TaskModel);

                    if (!val)
                    {
                        break;
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Created on first read; CanExecuteExport guards it.
        /// </summary>
        public ICommand ExportCommand
        {
            get { return _exportCommand ?? (_exportCommand = new DelegateCommand(OnExport, CanExecuteExport)); }
        }

        /// <summary>
        /// Private; each assignment raises CanExecuteChanged on the export command.
        /// </summary>
        private bool ExportEnabled
        {
            get { return _exportEnabled; }
            set
            {
                _exportEnabled = value;
                ((DelegateCommand)ExportCommand).RaiseCanExecuteChanged();
            }
        }

        private bool CanExecuteExport()
        {
            bool val = false;
            // Reading the first row's model through a null-conditional keeps an empty selection
            // from throwing; the count check below then refuses it.
            var selectedTask = SelectedTasks.FirstOrDefault()?.TaskModel;
            var actionHelper = _taskVerificationFactory.VerificationHelper<IOpenHelper>();

            // Export allows exactly one task of type 0 or 1 and reuses the open helper's folder
            // and task checks.
            if (ExportEnabled && SelectedTasks.Count == 1 &&
                selectedTask != null &&
                (selectedTask.TaskType == TaskTypes.Dictation || selectedTask.TaskType == TaskTypes.Unspecified) &&
                (actionHelper.VerifyFolder(CurrentFolderType)) && actionHelper.VerifyTask(selectedTask))
            {
                val = true;
            }

            return val;
        }

        /// <summary>
        /// Runs on the caller's thread. Only the first selected row is exported, and an empty
        /// selection does nothing.
        /// </summary>
        private void OnExport()
        {
            var task = SelectedTasks.FirstOrDefault();

            // Request the task be exported
            if (task != null)
            {
                // A task with an unsent update is not exported; the user gets the task-updated
                // error instead.
                if (_taskService.HasPendingUpdate(task.Id))
                {
                    _notificationDispatcher.DispatchTaskError(null, ErrorCode.TaskUpdated, TaskAction.Export);
                }
                else
                {
                    _eventAggregator.GetEvent<ExportTaskEvent>().Publish(new ExportTaskEventArgs { Task = task.TaskModel });
                }
            }
        }

        /// <summary>
        /// The clones keep the saved values from changing when the live column view models are
        /// edited or cleared after this call.
        /// </summary>
        private void StoreColumnPreferences(IEnumerable<IColumnViewModel> columns, bool folderTypeChanged)
        {
            // Only modified, non-hidden-sort columns are saved. Clones are taken now because the
            // live columns are cleared right after this call when the folder changes.
            var modifiedColumns = columns.Where(x => x.Modified && !x.IsHiddenSort).Select(x => (Column)x.Column.Clone())
                .ToArray();

            var storeColumnPreferencesTask = new System.Threading.Tasks.Task(() => PersistColumns(modifiedColumns));

            // When the folder type changes, saving runs in the background. Otherwise it runs
            // synchronously, so the preferences are stored before the same folder type's columns
            // are read back.
            if (folderTypeChanged)
            {
                storeColumnPreferencesTask.Start(_taskScheduler);
            }
            else
            {
                storeColumnPreferencesTask.RunSynchronously();
            }
        }

        /// <summary>
        /// Sends all modified columns in one call to the column service.
        /// </summary>
        private void PersistColumns(ICollection<Column> columns)
        {
            _columnService.UpdatePreferencesForAll(columns);
        }

        /// <summary>
        /// Raises the completion event after clearing, so listeners can react to the empty grid
        /// before new rows arrive.
        /// </summary>
        private void ClearTasks()
        {
            Tasks.Clear();
            OnAsyncProcessingCompleted();
        }

        /// <summary>
        /// The column start and complete events bracket the removal, as they do during loading.
        /// </summary>
        private void ClearColumns()
        {
            OnAsyncColumnUpdateStarted();
            Columns.RemoveRange(0);
            OnAsyncColumnUpdateCompleted();
        }

        /// <summary>
        /// Columns are loaded before tasks, so rows are inserted into a grid that already has its
        /// new column set.
        /// </summary>
        private void LoadColumnsAndTasks(Folder folder)
        {
            LoadColumns(folder);
            LoadTasks(folder);
        }

        /// <summary>
        /// A null task list leaves the grid empty, but the completion event is still raised.
        /// </summary>
        private void LoadTasks(Folder folder)
        {
            var taskList = _taskService.GetTasksInFolder(folder.Id);
            if (taskList != null)
            {
                foreach (var task in taskList)
                {
                    Tasks.InsertInOrder(_taskViewModelFactory.Create(task), CurrentFolderType);
                }
            }
            OnAsyncProcessingCompleted();
        }

        /// <summary>
        /// Columns are sorted by Order, filtered by rights and features, and then adjusted for
        /// healthcare. ColumnType is set on the column objects the service returned.
        /// </summary>
        private void LoadColumns(Folder folder)
        {
            var featuresConfiguration = _systemSettingsService.GetFeaturesConfiguration();
            OnAsyncColumnUpdateStarted();
            var columnList = _columnService.GetColumnsForFolderType(folder.FolderType);
            if (columnList != null)
            {
                columnList = columnList.OrderBy(x => x.Order).ToList();
                ICollection<Column> adjustedColumnList = new List<Column>();

                // As in IsHealthcareEnvironment, missing site data counts as not healthcare.
                var isHealthcareEnvironment = _securityService?.GetSiteData()?.SiteType == SiteType.Healthcare;

                foreach (var column in columnList)
                {
                    // A column is kept only when it needs no right or the user has that right. The
                    // group-task column is also dropped unless group tasks are enabled.
                    if ((column.Right == Guid.Empty || _userRightService.UserHasRight(column.Right)) && (featuresConfiguration.EnableGroupTasks || column.PropertyName != nameof(Task.GroupTaskIdentifier)))
                    {
                        // This column is dropped outside healthcare and shown as a date inside it.
                        // The datetime column becomes a chronometer only in healthcare.
                        if (column.PropertyName == "profiling_startdate")
                        {
                            if (!isHealthcareEnvironment) continue;
                            column.ColumnType = TalraLioColumnType.Date;
                        }

                        if (isHealthcareEnvironment && column.PropertyName == "profiling_datetime")
                        {
                            column.ColumnType = TalraLioColumnType.Chronometer;
                        }

                        adjustedColumnList.Add(column);
                    }
                }
                // Only a non-null column list replaces Columns; a null list leaves the collection
                // that ClearColumns just emptied.
                Columns = _columnViewModelProvider.CreateColumnViewModels(adjustedColumnList);
            }
            OnAsyncColumnUpdateCompleted();
        }

        /// <summary>
        /// Recomputes preview and split visibility, then publishes every action's availability and
        /// tooltip in one event; GetSplitTaskToolTip also updates SplitToolTip as a side effect.
        /// </summary>
        private void SelectedTasksChanged()
        {
            UpdatePreviewButtonVisibility();
            UpdateSplitButtonVisibility();
            _eventAggregator.GetEvent<TaskSelectionChanged>().Publish(new TaskSelectionChangedArgs
            {
                CanRecallTask = CanExecuteRecall(),
                CanUnlockTask = CanExecuteUnlock(),
                CanDeleteTask = CanExecuteDelete(),
                CanSplitTask = CanExecuteSplit(),
                SplitTaskToolTip = GetSplitTaskToolTip(),
                RecallTaskToolTip = GetRecallaskToolTip(),
                UnlockTaskToolTip = GetUnlockTaskToolTip()
            });
        }

        /// <summary>
        /// Example: a failed task with a blank failure message but a step description returns the
        /// step description, and its failure reason is never consulted.
        /// </summary>
        private string GetFailureDetails(Task task)
        {
            // Details are chosen in this order: the failure message, then the step description,
            // then the dispatcher's text for the failure reason, then a fixed fallback.
            if (!string.IsNullOrWhiteSpace(task.FailureMessage))
            {
                return task.FailureMessage;
            }

            if (!string.IsNullOrWhiteSpace(task.StepDescription))
            {
                return task.StepDescription;
            }

            if (task.FailureReason.HasValue)
            {
                var notificationMessages = _notificationDispatcher.GetNotificationMessages(task, task.FailureReason.Value, TaskAction.Delete, null, null);

                if (!string.IsNullOrWhiteSpace(notificationMessages?.Content))
                {
                    return notificationMessages.Content;
                }
            }

            return Resources.FailedTaskDetailsFallback;
        }

        /// <summary>
        /// The assignment expression returns the value it set, so the tooltip is both stored and
        /// returned.
        /// </summary>
        private string GetSplitTaskToolTip()
        {
            // Also assigns SplitToolTip, which raises change notifications for SplitToolTip and
            // ShowSplitToolTip.
            return SplitToolTip = _splitToolTipHelper.GetToolTipForSelectedTasks(SelectedTasks.Select(x => x.TaskModel));
        }

        /// <summary>
        /// Builds the recall tooltip from the selected task models.
        /// </summary>
        private string GetRecallaskToolTip()
        {
            return _recallToolTipHelper.GetToolTipForSelectedTasks(SelectedTasks.Select(x => x.TaskModel));
        }

        /// <summary>
        /// Builds the unlock tooltip from the selected task models.
        /// </summary>
        private string GetUnlockTaskToolTip()
        {
            return _unlockToolTipHelper.GetToolTipForSelectedTasks(SelectedTasks.Select(x => x.TaskModel));
        }

        /// <summary>
        /// The four counts and lengths come from the folder service for the current folder, not
        /// from the loaded Tasks collection. With no current folder, or when the service returns
        /// null counts, the previous values stay on screen.
        /// </summary>
        private void UpdateTaskSummaryInformation()
        {
            {
                if (_currentFolder != null)
                {
                    var folderCounts = _folderService.GetFolderCounts(_currentFolder.Id);

                    if (folderCounts != null)
                    {
                        // The folder service's Imminent count feeds UrgentCount and UrgentLength.
                        PendingCount = folderCounts.Pending.Count;
                        InProgressCount = folderCounts.InProgress.Count;
                        UrgentCount = folderCounts.Imminent.Count;
                        OverdueCount = folderCounts.Overdue.Count;

                        // Durations are held in tenths of a second and must be converted to milliseconds
                        PendingLength = GetFormattedLength(TimeSpan.FromMilliseconds(folderCounts.Pending.Duration * 100));
                        // For example, a Duration of 18000 becomes 1,800,000 milliseconds, a
                        // 30-minute span, which prints as "0h 30m".
                        InProgressLength = GetFormattedLength(TimeSpan.FromMilliseconds(folderCounts.InProgress.Duration * 100));
                        UrgentLength = GetFormattedLength(TimeSpan.FromMilliseconds(folderCounts.Imminent.Duration * 100));
                        OverdueLength = GetFormattedLength(TimeSpan.FromMilliseconds(folderCounts.Overdue.Duration * 100));
                    }
                }
            }
        }


        /// <summary>
        /// Formats as "[Nd ]Hh MMm", with the day part only when the span has at least one whole
        /// day. Hours are the hour-of-day part, not the total, so 26h30m prints as "1d 2h 30m".
        /// Minutes are always two digits, and seconds are dropped: 90 seconds prints as "0h 01m".
        /// </summary>
        private static string GetFormattedLength(TimeSpan span)
        {
            return $"{(span.Duration().Days > 0 ? $"{span.Days:0}d " : string.Empty)}{$"{span.Hours:0}h "}{$"{span.Minutes:00}m"}";
        }
    }
}
