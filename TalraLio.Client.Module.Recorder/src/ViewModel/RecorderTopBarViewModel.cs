/*
 * Backs the recorder's top bar. It binds the current task's workflow, state, priority, due-by
 * date, confidentiality and correction flag, and offers commands to send, close, split, protect
 * and show details. Assigning CurrentTask drives the rest: it moves per-task handlers to the new
 * task, fills the Workflows, States and Priorities collections, loads the due-by date into the
 * shared date picker and registers a closing command with GlobalRecorderCommands.CloseCommand.
 * Sending and closing both go through Validate, which blocks during file transfers and for due-by
 * priorities without a valid date, raising notifications instead. Everything else is exchanged as
 * Prism events on the event aggregator, plus the context manager's ContextChanging event, which
 * tracks whether a split is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Audio;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Constants;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.Validation;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Commands;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Constants;
using TalraLio.Client.Module.Recorder.Events;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.Properties;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using DevExpress.Mvvm.Native;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using EscalateIndicator = TalraLio.Client.API.Model.EscalateIndicator;
using RecordViewMode = TalraLio.Client.Models.TaskViewMode;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    /// <summary>
    /// Most bound properties read straight from _task, so every change to the task is followed by
    /// OnPropertyChanged for the dependent names, as the CurrentTask setter and the task event
    /// handlers do.
    /// </summary>
    public class RecorderTopBarViewModel : BindableBase, IRecorderTopBarViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IDatePickerViewModel _datePicker;
        private readonly INotificationService _notificationService;
        private readonly IRecorderRegionHelper _recorderRegionHelper;
        private ICommand _recorderClosingCommand;
        private ICommand _sendCommand;
        private ICommand _openCalendarCommand;
        private ICommand _closeCommand;
        private ICommand _trainProfileCommand;
        private ICommand _showDetailsCommand;
        private ICommand _toggleSplitCommand;
        private ICommand _applySplitCommand;
        private ICommand _protectCommand;
        private readonly ISplitVoiceTaskHelper _splitVoiceTaskHelper;
        private IWorkflowStateViewModel _selectedState;
        /// <summary>
        /// Driven only by context changes. TaskIsNotBeingSplit also checks the task's view mode, so
        /// this flag alone does not decide the split state.
        /// </summary>
        private bool _taskIsNotBeingSplit = true;
        private ITaskViewModel _task;
        private readonly ITaskService _taskService;
        private readonly IUserRightService _userRightsService;
        private readonly IUserSettingsService _userSettingsService;
        /// <summary>
        /// Set when the user declines the default due-by warning. While it is set, Validate skips
        /// that warning and OnCalendarClosed retries Send. It is reset on every task assignment.
        /// </summary>
        private bool _defaultDueByDateModifiedAfterWarning;
        /// <summary>
        /// Local-time RequiredBy captured when a task that has a due-by date is assigned. Validate
        /// lets a non-draft task pass when its RequiredBy still equals this value.
        /// </summary>
        private DateTime? _initialDueByDateOnExistingTask;
        /// <summary>
        /// True when the picker holds its default time rather than a user choice. It is cleared on
        /// task assignment and when SetTaskDateTime sees a value other than the default.
        /// </summary>
        private bool _isDefaultDueByTime;
        /// <summary>
        /// Workflow the task had when it was assigned. StatesEnabled compares against it, so states
        /// are enabled only while the workflow is unchanged.
        /// </summary>
        private IWorkflowViewModel _initialWorkflow;
        /// <summary>
        /// Set at the end of the CurrentTask setter to whether a task is assigned. It gates
        /// OpenCalendarCommand and whether SelectedState writes to the task.
        /// </summary>
        private bool _taskIsFullyInitialised;
        private bool _detailsShowing;
        private readonly IThreadOptionProvider _threadOptionProvider;
        private bool _protectVisible;
        private RecorderContext _currentContext;
        /// <summary>
        /// True once RecordingInitialisedEvent delivers a non-null recording; it is one of the two
        /// conditions in ProtectCommand's CanExecute.
        /// </summary>
        private bool _recorderInitialized;
        private readonly IApplicationDispatcherWrapper _dispatcherWrapper;
        /// <summary>
        /// Captions longer than MaxCharacters are shown as their first TrimSize characters plus
        /// "...". For example, a 12-character caption is shown as 7 characters plus the ellipsis,
        /// and an 11-character caption is shown whole.
        /// </summary>
        private const int MaxCharacters = 11;
        private const int TrimSize = 7;
        private readonly IRecorderContextManager _recorderContextManager;
        /// <summary>
        /// Becomes true on the first opened RecorderOpenedEvent. Until then, SelectedState never
        /// writes to the task or closes the recorder.
        /// </summary>
        internal bool _openedOnce;

        /// <summary>
        /// Throws ArgumentNullException for any checked dependency that is null, then sets up the
        /// date picker and the subscriptions that last as long as the view model. Per-task
        /// subscriptions are added separately in SubscribeToEventsOnTaskAssigned.
        /// </summary>
        public RecorderTopBarViewModel(IEventAggregator eventAggregator,
            IDatePickerViewModel datePicker, IDateTimeWrapper dateTimeWrapper,
            INotificationService notificationService, ISplitVoiceTaskHelper splitVoiceTaskHelper, 
            IRecorderRegionHelper recorderRegionHelper, IThreadOptionProvider threadOptionProvider, 
            ISession session, IApplicationDispatcherWrapper dispatcherWrapper, IRecorderContextManager recorderContextManager)
        {
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            if (datePicker == null)
            {
                throw new ArgumentNullException("datePicker");
            }
            if (dateTimeWrapper == null)
            {
                throw new ArgumentNullException("dateTimeWrapper");
            }
            if (notificationService == null)
            {
                throw new ArgumentNullException("notificationService");
            }
            if (recorderRegionHelper == null)
            {
                throw new ArgumentNullException("recorderRegionHelper");
            }
            if (threadOptionProvider == null)
            {
                throw new ArgumentNullException("threadOptionProvider");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (dispatcherWrapper == null)
            {
                throw new ArgumentNullException("dispatcherWrapper");
            }
            if (recorderContextManager == null)
            {
                throw new ArgumentNullException("recorderContextManager");
            }

            _recorderContextManager = recorderContextManager;
            _recorderRegionHelper = recorderRegionHelper;
            _threadOptionProvider = threadOptionProvider;
            _eventAggregator = eventAggregator;
            _datePicker = datePicker;
            _notificationService = notificationService;
            _dispatcherWrapper = dispatcherWrapper;

            // The picker range runs from midnight today to midnight on the same day five years
            // later. For example, a call at 14:30 gives a minimum of 00:00 that day.
            var dt = dateTimeWrapper.Now;
            _taskService = session.GetService<ITaskService>();
            _datePicker.MinValue = new DateTime(dt.Year, dt.Month, dt.Day);
            _datePicker.MaxValue = _datePicker.MinValue.AddYears(5);
            _datePicker.CalendarTabIndex = 4;
            _datePicker.TimePickerTabIndex = 5;
            
            // OnCalendarClosed can resend the task after the user declines the default due-by
            // warning.
            _datePicker.CalendarClosed += OnCalendarClosed;
            _datePicker.DateTimeValidator = new DateTimeValidator {RuleSet = new TalraLioNowDueByValidationRuleSet()};
            
            _splitVoiceTaskHelper = splitVoiceTaskHelper;
            _userSettingsService = session.GetService<IUserSettingsService>();
            _userRightsService = session.GetService<IUserRightService>();
            Workflows = new ObservableCollection<IWorkflowViewModel>();
            States = new ObservableCollection<IWorkflowStateViewModel>();
            Priorities = new ObservableCollection<IPriorityViewModel>();
            // The panel collection exists before the add-in subscription, so OnAddInsEvent always
            // has somewhere to add to.
            _recorderViewPanels = new ObservableCollection<IAutoHidePanelAware>();
            // All handlers run on the UI thread except OnRecordingInitialised, which runs on the
            // publisher's thread.
            _eventAggregator.GetEvent<AddInEvent<IAutoHidePanelAware>>().Subscribe(OnAddInsEvent, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<RecorderOpenedEvent>().Subscribe(OnRecorderOpened, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<RecorderClosedEvent>().Subscribe(OnRecorderClosed, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<SplitVoiceTaskCompletedEvent>().Subscribe(OnSplitVoiceTaskCompletedEvent, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<RecordingInitialisedEvent>().Subscribe(OnRecordingInitialised, threadOptionProvider.Publisher);
            // The filter lets through only toggles for the profiling panel, and PinOpen gives the
            // wanted details state. Passing false means Prism holds this subscription by a weak
            // reference.
            _eventAggregator.GetEvent<TogglePanelEvent>().Subscribe(x => ShowDetails(x.PinOpen),
                threadOptionProvider.UserInterface, false, IsToggleProfilingPanelRequest);
            // Context changes update the split flag and collapse the details flag.
            _recorderContextManager.ContextChanging += RecorderContextManager_ContextChanging;
        }

        /// <summary>
        /// Subscribed only while a task is current. If rights change during a split and the split
        /// action right has been lost, it warns the user and closes the recorder.
        /// </summary>
        private void UserRightsServiceOnRightsModified(object sender)
        {
            if (!_splitVoiceTaskHelper.HasActionRight() && !TaskIsNotBeingSplit)
            {
                _notificationService.RaiseNotification(new DetailedNotification
                {
                    Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                    Caption = Resources.CurrentlySplittingCaption,
                    Content = Resources.UnableSplitMessage,
                    MessageType = MessageType.Warning
                });
                RequestRecorderClose();
            }
        }

        /// <summary>
        /// A finished ProgressEvent is published first in both branches, so the modal progress
        /// window is dismissed before the close or the warning follows.
        /// </summary>
        private void OnSplitVoiceTaskCompletedEvent(SplitVoiceTaskCompletedEventArgs args)
        {
            if (args.Success)
            {
                HideModalProgressWindowAndThenPerformAction(RequestRecorderClose);
                return;
            }
            DetailedNotification detailedNotification = new DetailedNotification()
            {
                Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                Caption = Common.Infrastructure.Properties.Resources.UnableSplitCaption,
                Content = Common.Infrastructure.Properties.Resources.UnableSplitMessage,
                MessageType = MessageType.Warning
            };
            HideModalProgressWindowAndShowNotification(detailedNotification);
        }

        /// <summary>
        /// The notification is passed in OnFinished and is raised by the ProgressEvent handler once
        /// the progress window has finished, not here.
        /// </summary>
        private void HideModalProgressWindowAndShowNotification(IDetailedNotification notification)
        {
            _eventAggregator.GetEvent<ProgressEvent>()
                .Publish(new ProgressEventArgs
                {
                    Finished = true,
                    OnFinished = () => _notificationService.RaiseNotification(notification)
                });
        }

        private void HideModalProgressWindowAndThenPerformAction(Action onClosed)
        {
            _eventAggregator.GetEvent<ProgressEvent>()
                .Publish(new ProgressEventArgs {Finished = true, OnFinished = onClosed});
        }

        /// <summary>
        /// Only resets the flag; no collapse event is published because the recorder is already
        /// closed.
        /// </summary>
        private void OnRecorderClosed(RecorderClosedEventArgs obj)
        {
            DetailsShowing = false;
        }

        /// <summary>
        /// Any context change collapses the details flag and records the context. Only
        /// SplittingVoiceFile marks the task as being split, and the TaskIsNotBeingSplit setter
        /// then refreshes ShowStateSelection and SelectState.
        /// </summary>
        private void RecorderContextManager_ContextChanging(object sender, ContextChangeEventArgs args)
        {
            DetailsShowing = false;
            _currentContext = args.Context;
            TaskIsNotBeingSplit = (args.Context != RecorderContext.SplittingVoiceFile);
        }

        /// <summary>
        /// On open, rebuilds the panel list for the current task from the region helper. Old close
        /// commands are unregistered first so the global close command keeps none from earlier
        /// panels.
        /// </summary>
        private void OnRecorderOpened(RecorderOpenedEventArgs args)
        {
            if (args.Opened)
            {
                ClearRecorderTabs();
                foreach (var addIn in _recorderRegionHelper.GetTabAwareViewsForRegion(RecorderRegionNames.ContentRegion, _task))
                {
                    _recorderViewPanels.Add(addIn);

                    if (addIn.CloseCommand != null)
                    {
                        GlobalRecorderCommands.CloseCommand.RegisterCommand(addIn.CloseCommand);
                    }
                }

                // The lists are cleared before refilling because
                // PopulateWorkflowAndStateCollections appends. _openedOnce becomes true even when
                // no task is set.
                if (!_openedOnce)
                {
                    if (_task != null)
                    {
                        Workflows.Clear();
                        Priorities.Clear();
                        States.Clear();
                        PopulateWorkflowAndStateCollections();
                        // _openedOnce is still false here, so this assignment only updates the
                        // selection and does not write to the task or close the recorder.
                        SelectedState = _task.WorkflowStepState;
                    }
                    _openedOnce = true;
                }
            }
        }

        /// <summary>
        /// Stores whether a recording exists and re-evaluates ProtectCommand, whose CanExecute
        /// depends on it.
        /// </summary>
        private void OnRecordingInitialised(RecordingInitialisedEventArgs obj)
        {
            _recorderInitialized = obj.Recording != null;
            ProtectCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Unregisters every listed panel's close command before emptying the list, keeping the
        /// global close command in step with the panels shown.
        /// </summary>
        private void ClearRecorderTabs()
        {
            foreach (var addIn in _recorderViewPanels)
            {
                if (addIn.CloseCommand != null)
                {
                    GlobalRecorderCommands.CloseCommand.UnregisterCommand(addIn.CloseCommand);
                }
            }
            _recorderViewPanels.Clear();
        }

        /// <summary>
        /// Handles only Load events that carry at least one add-in, and skips null entries. Each
        /// add-in with a close command joins GlobalRecorderCommands.CloseCommand.
        /// </summary>
        private void OnAddInsEvent(AddInEventArgs<IAutoHidePanelAware> addInsEventArgs)
        {
            if (addInsEventArgs.Event == AddInEventType.Load && addInsEventArgs.AddIns.Any())
            {
                foreach (var addIn in addInsEventArgs.AddIns)
                {
                    if (addIn != null)
                    {
                        _recorderViewPanels.Add(addIn);
                        if (addIn.CloseCommand != null)
                        {
                            GlobalRecorderCommands.CloseCommand.RegisterCommand(addIn.CloseCommand);
                        }
                    }
                }

                HidePanelsShownFromLoadedAddInsIfSplitting();
            }
        }

        /// <summary>
        /// Panels from add-ins that load during a split are hidden at once, so every side stays
        /// collapsed while splitting.
        /// </summary>
        private void HidePanelsShownFromLoadedAddInsIfSplitting()
        {
            if (!TaskIsNotBeingSplit)
            {
                _eventAggregator.GetEvent<HidePanelEvent>().Publish(new HidePanelEventArgs
                {
                    Hide = true,
                    PanelsToHide = PanelSidesFlags.All
                });
            }
        }

        /// <summary>
        /// The setter is the main entry point for the bar. Its steps run in a fixed order: the
        /// picker callback is cleared, old handlers are removed, the task is stored, collections
        /// and picker are loaded, then the callback is restored and bindings are refreshed.
        /// </summary>
        public ITaskViewModel CurrentTask
        {
            get {return _task;}
            set
            {
                // Cleared first so that resetting the picker and loading the task's date below do
                // not call SetTaskDateTime and write back into a task.
                _datePicker.SelectedDateUpdated = null;
                _defaultDueByDateModifiedAfterWarning = false;
                _datePicker.ResetDefaultDateTime();

                // Handlers are detached from the outgoing task before _task is replaced. This runs
                // whenever a task is current, so assigning one task over another drops the old
                // task's subscriptions.
                if (_task != null)
                {
                    UnsubscribeEventsWhenTaskDismissed();

                    // Removing the closing command stops the old task's validation from running on
                    // close; it is registered again below for a non-null task.
                    GlobalRecorderCommands.CloseCommand.RegisteredCommands.Remove(RecorderClosingCommand);
                }
                _task = value;
                // A task with a CompletionDate counts as committed, and committed tasks never show
                // Protect.
                var taskIsCommitted = false;
                if (value != null)
                {
                    taskIsCommitted = value.CompletionDate.HasValue;
                }

                OnPropertyChanged(() => StatesEnabled);
                OnPropertyChanged(() => BarSubItemsEnabled);
                
                var publishAttachmentsEventArgs = new AttachmentsButtonEnabledEventArgs {TaskIsNotNull = (_task != null)};
                _eventAggregator.GetEvent<AttachmentsButtonEnabledEvent>().Publish(publishAttachmentsEventArgs);

                // Protect is shown only for uncommitted draft tasks, and only when the user holds
                // the PelriRo PasswordProtect right.
                ProtectVisible = _userRightsService.UserHasRight(PelriRo.UserRights.PasswordProtect)
                                 && !taskIsCommitted
                                 && _task is IDraftTaskViewModel;

                if (_task != null)
                {
                    SubscribeToEventsOnTaskAssigned();

                    // RecorderClosingCommand is built once and cached, so this check prevents the
                    // same instance from being registered twice.
                    if (!GlobalRecorderCommands.CloseCommand.RegisteredCommands.Contains(RecorderClosingCommand))
                    {
                        GlobalRecorderCommands.CloseCommand.RegisterCommand(RecorderClosingCommand);
                    }
                }

                // Runs while SelectedDateUpdated is still null and before _taskIsFullyInitialised
                // is updated for the new task.
                SetWorkflowsAndStates();

                // From here on, each date the picker reports is written to the task through
                // SetTaskDateTime.
                _datePicker.SelectedDateUpdated = selectedDateTime => SetTaskDateTime();
                _taskIsFullyInitialised = value != null;
                _datePicker.IsCalendarShowing = false;
                OnPropertyChanged(() => PriorityToolTip);

                OnPropertyChanged(() => ShowStateSelection);
                (SelectState as DelegateCommand<IWorkflowStateViewModel>)?.RaiseCanExecuteChanged();
                OnPropertyChanged(() => IsDraft);
                OnPropertyChanged(() => WorkflowToolTip);
                OnPropertyChanged(() => IsConfidential);
                OnPropertyChanged(() => ProtectVisible);
                OnPropertyChanged(() => IsTrainingSupported);
                ProtectCommand.RaiseCanExecuteChanged();
                if (_task != null)
                {
                    // Raised only for a non-null task; the getter already returns false without
                    // one.
                    OnPropertyChanged(() => IsUsedForCorrection);
                }
                OnPropertyChanged(() => CurrentTask);
            }
        }

        public bool IsUsedForCorrection
        {
            get { return _task != null && _task.UseForCorrections; }
            // Writes straight to the task's UseForCorrections; it is reached through
            // TrainProfileCommand.
            set { _task.UseForCorrections = value; OnPropertyChanged(() => IsUsedForCorrection); }
        }

        /// <summary>
        /// Worked example: a priority caption of "Immediate Action" (16 characters) exceeds 11, so
        /// it shows as "Immedia...". A missing task or priority gives null.
        /// </summary>
        public string SelectedPriorityText
        {
            get
            {
                if (_task != null && _task.Priority != null)
                {
                    return _task.Priority.Caption.Length > MaxCharacters
                        ? _task.Priority.Caption.Substring(0, TrimSize) + "..."
                        : _task.Priority.Caption;
                }
                return null;
            }
        }

        /// <summary>
        /// Same truncation rule as SelectedPriorityText, applied to the task's workflow step state.
        /// </summary>
        public string SelectedStateText
        {
            get
            {
                if (_task != null && _task.WorkflowStepState != null)
                {
                    return _task.WorkflowStepState.Caption.Length > MaxCharacters
                        ? _task.WorkflowStepState.Caption.Substring(0, TrimSize) + "..."
                        : _task.WorkflowStepState.Caption;
                }
                return null;
            }
        }

        /// <summary>
        /// Same truncation rule as SelectedPriorityText, applied to the task's workflow caption.
        /// </summary>
        public string SelectedWorkflowText
        {
            get
            {
                if (_task != null && _task.Workflow != null)
                {
                    return _task.Workflow.Caption.Length > MaxCharacters
                        ? _task.Workflow.Caption.Substring(0, TrimSize) + "..."
                        : _task.Workflow.Caption;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads false when no task is set. The setter writes the task directly, while the Protect
        /// command asks other handlers to toggle it.
        /// </summary>
        public bool IsConfidential
        {
            get { return _task != null && _task.Confidential; }
            set
            {
                _task.Confidential = value;
                OnPropertyChanged(() => IsConfidential);
            }
        }

        /// <summary>
        /// Pairs with UnsubscribeEventsWhenTaskDismissed; the CurrentTask setter calls them so
        /// these handlers are attached only while a task is current.
        /// </summary>
        private void SubscribeToEventsOnTaskAssigned()
        {
            _taskService.TasksUpdated += TaskServiceOnTasksUpdated;
            _task.PriorityChanged += TaskOnPriorityChanged;
            _task.WorkflowChanged += TaskOnWorkflowChanged;
            _userRightsService.RightsModified += UserRightsServiceOnRightsModified;

            // Lets other parts of the recorder trigger Send for the current task.
            _eventAggregator.GetEvent<RecorderSendEvent>().Subscribe(Send, _threadOptionProvider.UserInterface);
        }

        /// <summary>
        /// Must remove exactly what SubscribeToEventsOnTaskAssigned added, and must run before
        /// _task is replaced, because it detaches from the old task.
        /// </summary>
        private void UnsubscribeEventsWhenTaskDismissed()
        {
            _task.PriorityChanged -= TaskOnPriorityChanged;
            _task.WorkflowChanged -= TaskOnWorkflowChanged;
            _taskService.TasksUpdated -= TaskServiceOnTasksUpdated;
            _userRightsService.RightsModified -= UserRightsServiceOnRightsModified;

            _eventAggregator.GetEvent<RecorderSendEvent>().Unsubscribe(Send);
        }

        /// <summary>
        /// Reacts when the service reports the current task with a priority id different from the
        /// local one. It assigns the matching entry from Priorities, and ignores an updated
        /// priority that is not in that list. A current task with no priority is never matched.
        /// </summary>
        private void TaskServiceOnTasksUpdated(object sender, IList<Task> tasks, Guid updateId)
        {
            if (CurrentTask != null)
            {
                var updatedTask = tasks.FirstOrDefault(x => x != null && x.Id == CurrentTask.Id && CurrentTask.Priority != null && x.Priority.Id != CurrentTask.Priority.Id);
                if (updatedTask != null)
                {
                    var priority = Priorities.FirstOrDefault(x => x.Id == updatedTask.Priority.Id);
                    if (priority != null)
                    {
                        CurrentTask.Priority = priority;
                    }
                }
            }
        }

        /// <summary>
        /// The task's workflow changed elsewhere, so only the bound texts are refreshed.
        /// </summary>
        private void TaskOnWorkflowChanged(object sender, EventArgs eventArgs)
        {
            OnPropertyChanged(() => SelectedWorkflow);
            OnPropertyChanged(() => SelectedWorkflowText);
            OnPropertyChanged(() => WorkflowToolTip);
        }

        /// <summary>
        /// After a priority change, due-by data is cleared unless the new priority is due-by. The
        /// calendar opens only for a due-by priority, so picking one prompts for a date.
        /// </summary>
        private void TaskOnPriorityChanged(object sender, EventArgs eventArgs)
        {
            OnPropertyChanged(() => SelectedPriority);
            OnPropertyChanged(() => SelectedPriorityText);
            OnPropertyChanged(() => PriorityToolTip);
            ResetRequiredByIfTaskPriorityIsntDueBy();
            TryOpenCalendar();
            
        }

        public IDatePickerViewModel DatePicker
        {
            get { return _datePicker; }
        }

        public bool IsDraft
        {
            get { return CurrentTask is IDraftTaskViewModel; }
        }

        /// <summary>
        /// Due-by means the priority's EscalateType equals EscalateType.DueByTime. Any missing link
        /// in the chain returns false, which makes Validate and TryOpenCalendar skip all date
        /// handling.
        /// </summary>
        public bool TaskHasDueByPriority()
        {
            return _task != null && _task.Priority != null && _task.Priority.Priority != null
                   && _task.Priority.Priority.EscalateType == (int) EscalateType.DueByTime;
        }

        /// <summary>
        /// The setter only stores and notifies; ShowDetails is what publishes the expand or
        /// collapse event.
        /// </summary>
        public bool DetailsShowing
        {
            get { return _detailsShowing; }
            set
            {
                _detailsShowing = value;
                OnPropertyChanged(() => DetailsShowing);
            }
        }

        /// <summary>
        /// Training is offered only for a task whose CustomAttributes lack that key.
        /// </summary>
        public bool IsTrainingSupported
        {
            get
            {
                return CurrentTask != null && !CurrentTask.CustomAttributes.ContainsKey("SpeechKitTranscriptionId");
            }
        }

        /// <summary>
        /// The setter also refreshes ProtectCommand because ProtectVisible is part of its
        /// CanExecute.
        /// </summary>
        public bool ProtectVisible
        {
            get { return _protectVisible; }
            set { _protectVisible = value; OnPropertyChanged(() => ProtectVisible); ProtectCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Commands are created on first read and cached, so bindings and the global close
        /// registration always see the same instance.
        /// </summary>
        public ICommand SendCommand
        {
            get { return _sendCommand ?? (_sendCommand = new DelegateCommand(Send)); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new DelegateCommand(RequestRecorderClose)); }
        }

        /// <summary>
        /// Registered with GlobalRecorderCommands.CloseCommand and receives CancelEventArgs, so
        /// RecorderClosing can veto the close.
        /// </summary>
        private ICommand RecorderClosingCommand
        {
            get { return _recorderClosingCommand ?? (_recorderClosingCommand = new DelegateCommand<CancelEventArgs>(RecorderClosing)); }
        }

        public ICommand OpenCalendarCommand
        {
            get
            {
                // Can execute only after the CurrentTask setter has finished with a non-null task.
                return _openCalendarCommand ?? (_openCalendarCommand = new DelegateCommand(TryOpenCalendar,
                                                                                       () => _taskIsFullyInitialised));
            }
        }

        public ICommand TrainProfileCommand
        {
            get { return _trainProfileCommand ?? (_trainProfileCommand = new DelegateCommand<bool?>(UseForCorrection)); }
        }

        public ICommand ShowDetailsCommand
        {
            // Toggles the details area relative to its current state.
            get { return _showDetailsCommand ?? (_showDetailsCommand = new DelegateCommand(() => ShowDetails(!DetailsShowing))); }
        }

        public ICommand CancelSplitCommand
        {
            get { return _toggleSplitCommand ?? (_toggleSplitCommand = new DelegateCommand(CancelSplit)); }
        }

        public ICommand ProtectCommand
        {
            // Enabled only when a recording is initialised and Protect is visible.
            get { return _protectCommand ?? (_protectCommand = new DelegateCommand(Protect, () => _recorderInitialized && ProtectVisible)); }
        }

        /// <summary>
        /// Publishes a return to the EditingFile context and unhides every panel side that
        /// splitting hid.
        /// </summary>
        private void CancelSplit()
        {
            _eventAggregator.GetEvent<RecorderContextEvent>().Publish(new RecorderContextEventArgs(RecorderContext.EditingFile, false));
            _eventAggregator.GetEvent<HidePanelEvent>().Publish(new HidePanelEventArgs
                                                                    {
                                                                        Hide = false,
                                                                        PanelsToHide = PanelSidesFlags.All
                                                                    });
        }

        public ICommand ApplySplitCommand
        {
            get { return _applySplitCommand ?? (_applySplitCommand = new DelegateCommand(OnApplyingSplitVoiceTask)); }
        }

        /// <summary>
        /// PanelId must parse as a Guid that AddInConstants.Profiling recognises. Ids that cannot
        /// be parsed are rejected through TryParse instead of throwing.
        /// </summary>
        private bool IsToggleProfilingPanelRequest(TogglePanelEventArgs args)
        {
            Guid profilingPanelGuid;
            return Guid.TryParse(args.PanelId, out profilingPanelGuid) && AddInConstants.Profiling.IsProfilingAddIn(profilingPanelGuid);
        }
        
        /// <summary>
        /// Publishes only when the wanted state differs from the current one, so repeated requests
        /// send no duplicate expand or collapse events.
        /// </summary>
        private void ShowDetails(bool shouldOpen)
        {
            if (DetailsShowing != shouldOpen)
            {
                var eventArgs = new ExpandCollapseEventArgs(shouldOpen ? Direction.Open : Direction.Close, Area.Details);
                _eventAggregator.GetEvent<ExpandCollapseEvent>().Publish(eventArgs);
                DetailsShowing = shouldOpen;
            }
        }

        /// <summary>
        /// Checks run in order. If OkToClick is false, an offline warning is shown; if a split is
        /// already running, a warning is shown. Otherwise the split starts after confirmation when
        /// the task has comments, or after the close check when it has none.
        /// </summary>
        private void OnApplyingSplitVoiceTask()
        {
            if (!_splitVoiceTaskHelper.OkToClick)
            {
                _notificationService.RaiseNotification(new DetailedNotification
                {
                    Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                    Caption = Resources.OfflineDialogCaption,
                    Content = Resources.OfflineDialogMessage,
                    MessageType = MessageType.Warning
                });
                return;
            }

            if (_splitVoiceTaskHelper.CurrentlySplitting)
            {
                _notificationService.RaiseNotification(new DetailedNotification
                {
                    Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                    Caption = Resources.CurrentlySplittingCaption,
                    Content = Resources.CurrentlySplittingMessage,
                    MessageType = MessageType.Warning
                });
            }
            else 
            {
                if (CurrentTask.Comments.Any())
                {
                    _notificationService.RaiseConfirmation(new DetailedConfirmation
                        {
                            Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                            Caption = Resources.SplitTaskWithCommentsCaption,
                            Content = Resources.SplitTaskWithCommentsContent,
                            MessageType = MessageType.Warning,
                            Callback = x =>
                            {
                                if (x.Confirmed)
                                {
                                    StartSplit();
                                }
                            }
                        });
                }
                else
                {
                    // Without comments, the split starts only if the global close command can
                    // execute, that is, if every command registered with it allows it.
                    if (GlobalRecorderCommands.CloseCommand.CanExecute(null))
                    {
                        StartSplit();
                    }
                }
            }
        }

        /// <summary>
        /// Hands the current task over for audio preparation; the split result is handled in
        /// OnSplitVoiceTaskCompletedEvent.
        /// </summary>
        private void StartSplit()
        {
            _eventAggregator.GetEvent<PrepareAudioForSplitEvent>().Publish(new PrepareAudioForSplitEventArgs { Task = CurrentTask });
        }

        /// <summary>
        /// Holds panels from add-in load events and from the region helper. Each listed panel's
        /// close command stays registered globally until ClearRecorderTabs runs.
        /// </summary>
        private ObservableCollection<IAutoHidePanelAware> _recorderViewPanels;
        public ObservableCollection<IAutoHidePanelAware> RecorderViewPanels
        {
            get { return _recorderViewPanels; }
            set { _recorderViewPanels = value; }
        }

        public ObservableCollection<IWorkflowViewModel> Workflows { get; private set; }
        private ICommand _selectWorkflow;
        public ICommand SelectWorkflow
        {
            get { return _selectWorkflow ?? (_selectWorkflow = new DelegateCommand<IWorkflowViewModel>(OnSelectWorkflow)); }
        }

        private void OnSelectWorkflow(IWorkflowViewModel workflow)
        {
            SelectedWorkflow = workflow;
        }

        /// <summary>
        /// Read from and written to the task. The setter writes only when the value differs, but
        /// always raises the notifications, even when no task is set.
        /// </summary>
        public IWorkflowViewModel SelectedWorkflow
        {
            get
            {
                if (_task == null)
                {
                    return null;
                }
                return _task.Workflow;
            }
            private set
            {
                if (_task != null)
                {
                    if (_task.Workflow != value)
                    {
                        _task.Workflow = value;
                    }
                    OnPropertyChanged(() => StatesEnabled);
                }
                OnPropertyChanged(() => SelectedWorkflow);
                OnPropertyChanged(() => SelectedWorkflowText);
                OnPropertyChanged(() => WorkflowToolTip);
            }
        }

        /// <summary>
        /// True while the task's workflow Id equals the one captured at assignment. With no task
        /// and no initial workflow, both sides are null and compare equal.
        /// </summary>
        public bool StatesEnabled
        {
            get { return _task?.Workflow?.Id == _initialWorkflow?.Id; }
        }

        public ObservableCollection<IWorkflowStateViewModel> States { get; private set; }
        private ICommand _selectState;
        public ICommand SelectState
        {
            // CanExecute follows ShowStateSelection, which is why changes to the split flag or the
            // task call RaiseCanExecuteChanged on this command.
            get { return _selectState ?? (_selectState = new DelegateCommand<IWorkflowStateViewModel>(OnSelectState, x => ShowStateSelection)); }
        }

        private void OnSelectState(IWorkflowStateViewModel state)
        {
            SelectedState = state;
        }

        public bool BarSubItemsEnabled
        {
            get { return _task != null; }
        }

        /// <summary>
        /// The value is written to the task only after the first open, with a fully initialised
        /// task and a non-empty States list. In that case a recorder close is also queued at
        /// background priority, so picking a state closes the recorder once pending UI work has
        /// run.
        /// </summary>
        public IWorkflowStateViewModel SelectedState
        {
            get { return _selectedState; }
            set
            {
                _selectedState = value;
                var tasksStatesAreNotEmpty = _openedOnce && States.Any();
                if (_task != null && _taskIsFullyInitialised && tasksStatesAreNotEmpty)
                {
                    _task.WorkflowStepState = value;
                    _dispatcherWrapper.BeginInvoke(DispatcherPriority.Background, RequestRecorderClose);
                }

                OnPropertyChanged(() => SelectedState);
                OnPropertyChanged(() => SelectedStateText);
            }
        }

        public ObservableCollection<IPriorityViewModel> Priorities { get; private set; }
        private ICommand _selectPriority;
        public ICommand SelectPriority
        {
            get { return _selectPriority ?? (_selectPriority = new DelegateCommand<IPriorityViewModel>(OnSelectPriority)); }
        }

        private void OnSelectPriority(IPriorityViewModel priority)
        {
            SelectedPriority = priority;
        }

        /// <summary>
        /// Only a real change of priority clears any due-by data that the new priority does not
        /// use.
        /// </summary>
        public IPriorityViewModel SelectedPriority
        {
            get
            {
                if (_task == null)
                {
                    return null;
                }
                return _task.Priority;
            }
            private set
            {
                if (_task != null)
                {
                    if (_task.Priority != value)
                    {
                        _task.Priority = value;
                        ResetRequiredByIfTaskPriorityIsntDueBy();
                    }
                }

                OnPropertyChanged(() => SelectedPriority);
                OnPropertyChanged(() => SelectedPriorityText);
                OnPropertyChanged(() => PriorityToolTip);
            }
        }

        /// <summary>
        /// Callers reach this only with a task set. The picker is reset first, so any value its
        /// callback writes back is then overwritten by the nulls below.
        /// </summary>
        private void ResetRequiredByIfTaskPriorityIsntDueBy()
        {
            if (!TaskHasDueByPriority())
            {
                _datePicker.SelectedDateTime = DateTime.MinValue;
                _task.RequiredBy = null;
                _task.PriorityEscalate = null;
                _task.EscalateIndicator = null;
                _datePicker.ResetDefaultDateTime();
            }
        }

        /// <summary>
        /// Cases: without a priority, the missing caption. For due-by with a date, the caption, a
        /// newline, then the local short time and long date. For due-by without a date, the
        /// no-due-by caption. Otherwise the caption when it is longer than 6 characters, else null.
        /// </summary>
        public string PriorityToolTip
        {
            get
            {
                var tooltip = Resources.MissingPriorityCaption;
                if (SelectedPriority != null && _task != null)
                {
                    if (TaskHasDueByPriority() && _task.RequiredBy.HasValue)
                    {
                        var timeToDisplay = _task.RequiredBy.Value.ToLocalTime();
                        tooltip = SelectedPriority.Caption + Environment.NewLine + timeToDisplay.ToShortTimeString() + ", " + timeToDisplay.ToLongDateString();
                    }
                    else if (TaskHasDueByPriority())
                        tooltip = Resources.NoDueByTimeSetCaption;
                    else
                    {
                        tooltip = SelectedPriority.Caption.Length > 6 ? SelectedPriority.Caption : null;
                    }
                }
                return tooltip;
            }
        }

        /// <summary>
        /// Shows the workflow Name only when it differs from its Caption; with no workflow, the
        /// missing-workflow caption is shown.
        /// </summary>
        public string WorkflowToolTip
        {
            get
            {
                var tooltip = Resources.WorkflowMissingDraftCaption;
                if (SelectedWorkflow != null)
                {
                    tooltip = SelectedWorkflow.Name == SelectedWorkflow.Caption ? null : SelectedWorkflow.Name;
                }
                
                return tooltip;
            }
        }

        /// <summary>
        /// False while the context flag marks splitting, when no task is set, or when ViewMode
        /// contains the LocalSplitMode flag. Because of the mask, LocalSplitMode combined with
        /// other flags still counts as splitting.
        /// </summary>
        public bool TaskIsNotBeingSplit
        {
            get
            {
                return _taskIsNotBeingSplit && (CurrentTask != null && !((CurrentTask.ViewMode & RecordViewMode.LocalSplitMode) == RecordViewMode.LocalSplitMode));
            }
            set
            {
                _taskIsNotBeingSplit = value;
                OnPropertyChanged(() => TaskIsNotBeingSplit);
                OnPropertyChanged(() => ShowStateSelection);
                (SelectState as DelegateCommand<IWorkflowStateViewModel>)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// With a task, adds its lists to the collections, loads RequiredBy into the picker in
        /// local time (MinValue when absent), then goes through the property setters so
        /// notifications fire. Without a task, the collections and selections are cleared.
        /// </summary>
        private void SetWorkflowsAndStates()
        {
            _isDefaultDueByTime = false;
            if (_task != null)
            {
                PopulateWorkflowAndStateCollections();
                if (_task.RequiredBy.HasValue)
                {
                    _initialDueByDateOnExistingTask = _task.RequiredBy.Value.ToLocalTime();
                    _datePicker.SelectedDateTime = _initialDueByDateOnExistingTask.Value;
                }
                else
                {
                    _datePicker.SelectedDateTime = DateTime.MinValue;
                }
                // _initialWorkflow is captured here, so StatesEnabled is true right after
                // assignment.
                SelectedWorkflow = _initialWorkflow = _task.Workflow;
                SelectedState = _task.WorkflowStepState;
                SelectedPriority = _task.Priority;
            }
            else
            {
                Workflows.Clear();
                States.Clear();
                Priorities.Clear();
                SelectedWorkflow = null;
                SelectedState = null;
                SelectedPriority = null;
            }
        }

        /// <summary>
        /// AddRange appends, so callers that need fresh lists clear them first. It reads
        /// _task.WorkflowStep, which must be non-null.
        /// </summary>
        private void PopulateWorkflowAndStateCollections()
        {
            Workflows.AddRange(_task.Workflows);
            States.AddRange(_task.WorkflowStep.AvailableStates);
            Priorities.AddRange(_task.Priorities);
        }

        /// <summary>
        /// Stores the picked local time as UTC in RequiredBy and PriorityEscalate, the local UTC
        /// offset in minutes as SourceTimeZone, and marks escalation as DueByTime. For example,
        /// 09:00 picked in a zone at UTC+2 gives 07:00 UTC and a SourceTimeZone of 120.
        /// </summary>
        private void SetTaskDateTime()
        {
            if (_task != null)
            {
                // A value other than the picker default means the user chose it, so the
                // default-date warning no longer applies.
                if (_datePicker.SelectedDateTime.CompareTo(_datePicker.DefaultDateTime) != 0)
                {
                    _isDefaultDueByTime = false;
                }
                var taskDueDateUtc = _datePicker.SelectedDateTime.ToUniversalTime();
                _task.RequiredBy = taskDueDateUtc;
                _task.PriorityEscalate = taskDueDateUtc;
                _task.SourceTimeZone = (int)TimeZone.CurrentTimeZone.GetUtcOffset(_datePicker.SelectedDateTime).TotalMinutes;
                _task.EscalateIndicator = new EscalateIndicator { Id = (int)EscalateType.DueByTime };

                OnPropertyChanged(() => PriorityToolTip);
            }
        }
    
        /// <summary>
        /// A null value from a three-state toggle is ignored. Turning correction on shows the
        /// training notice unless the user has asked not to see it again.
        /// </summary>
        private void UseForCorrection(bool? useForCorrection)
        {
            if (!useForCorrection.HasValue)
                return;
            IsUsedForCorrection = useForCorrection.Value;
            _eventAggregator.GetEvent<UseForCorrectionChangedEvent>().Publish(useForCorrection.Value);
            if (useForCorrection.Value && !_userSettingsService.GetLocalSetting<bool>(UserSettingKeys.TrainProfileDoNotShowConfirmation))
            {
                PublishCorrectionNotification();
            }
        }

        private void Send(RecorderSendEventArgs args)
        {
            Send();
        }

        /// <summary>
        /// A valid draft is flagged SendOnClose and stops being used for corrections, then the
        /// close is requested. Telemetry is published after the close request, with a null model
        /// when no task is set.
        /// </summary>
        private void Send()
        {
            if (Validate(true))
            {
                var unscheduledTask = CurrentTask as IDraftTaskViewModel;
                if (unscheduledTask != null)
                {
                    _task.UseForCorrections = false;
                    unscheduledTask.SendOnClose = true;
                }
                RequestRecorderClose();
                _eventAggregator.GetEvent<TelemetryTaskSendEvent>().Publish(new TelemetryTaskSendEventArgs(_task?.TaskModel));
            }
        }

        /// <summary>
        /// Keeps a cancel set by an earlier close handler; otherwise it validates as a close, not a
        /// send. Only when the close goes ahead are all panels unhidden.
        /// </summary>
        private void RecorderClosing(CancelEventArgs args)
        {
            if (!args.Cancel)
            {
                args.Cancel = !Validate(false);
            }

            if (!args.Cancel)
            {
                _eventAggregator.GetEvent<HidePanelEvent>().Publish(new HidePanelEventArgs
                {
                    Hide = false,
                    PanelsToHide = PanelSidesFlags.All
                });
            }
        }

        /// <summary>
        /// Publishes a request for the opposite of the current confidentiality; other handlers
        /// perform the toggle, and this view model then refreshes its binding.
        /// </summary>
        private void Protect()
        {
            var eventArgs = new TaskProtectionToggleEventArgs(!IsConfidential);
            _eventAggregator.GetEvent<TaskProtectionToggleEvent>().Publish(eventArgs);
            OnPropertyChanged(() => IsConfidential);
        }

        //Is Cancelling for sending a task, Validate the recorderless information entered is correct, otherwise cancel sending the task until information entered is correct.
        private bool Validate(bool isSending)
        {
            // Order: no task passes, any file transfer fails, and a draft passes when only
            // closing. For due-by priorities, an unchanged date on an existing non-draft task
            // passes. Otherwise a missing or past date fails with a notification, and an untouched
            // default date needs confirmation.
            if (_task == null)
                return true;

            if (_task.FileTransferState != FileTransferState.None)
            {
                PublishFileTransferringNotification();
                return false;
            }

            if (_task is IDraftTaskViewModel && !isSending)
                return true;

            if (TaskHasDueByPriority())
            {
                // Compared in local time because _initialDueByDateOnExistingTask was stored in
                // local time.
                if (_task.RequiredBy.HasValue && _initialDueByDateOnExistingTask.HasValue &&
                    _task.RequiredBy.Value.ToLocalTime() == _initialDueByDateOnExistingTask &&
                    !(_task is IDraftTaskViewModel))
                    return true;

                // A missing date is filled with the picker default before revalidating, which then
                // brings it under the default-date warning below.
                SetUninitializedDateTimeToDefault();

                if (_datePicker.RevalidateDateTime() == DateValidationResult.InPast || !_task.RequiredBy.HasValue)
                {
                    PublishDueByInPastNotification();
                    return false;
                }

                // The warning is skipped once the user has declined it for this task; a declined
                // warning fails validation here.
                if (_isDefaultDueByTime && !_defaultDueByDateModifiedAfterWarning && !WarnDueByIsDefault())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Ticking the do-not-show-again box stores a local setting that UseForCorrection checks
        /// before showing this notice again.
        /// </summary>
        private void PublishCorrectionNotification()
        {
            DetailedNotification notification = new DetailedNotification
            {
                Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                Caption = Resources.TrainProfileCaption,
                ShowDoNotShowAgainCheckBox = true,
                Content = string.Format(Resources.TrainProfileContent, Environment.NewLine),
                MessageType = MessageType.Information,
                Callback = notificationResult =>
                {
                    var result = notificationResult as DetailedNotification;
                    if (result != null && result.DoNotShowAgain)
                    {
                        _userSettingsService.SetLocalSetting(UserSettingKeys.TrainProfileDoNotShowConfirmation, true);
                    }
                }
            };
            _notificationService.RaiseNotification(notification);
        }

        private void PublishFileTransferringNotification()
        {
            // Any transfer state other than Downloading uses the uploading text.
            var transferType = _task.FileTransferState == FileTransferState.Downloading
                                   ? Resources.MayNotCloseRecorderDownloadingNotificationContent
                                   : Resources.MayNotCloseRecorderUploadingNotificationContent;

            var notification = new DetailedNotification
            {
                Caption = Resources.MayNotCloseRecorderNotificationCaption,
                Content = transferType,
                MessageType = MessageType.Warning,
                Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle
            };
            _notificationService.RaiseNotification(notification);
        }

        /// <summary>
        /// After the notice closes, the picker is reset to its default and the calendar reopened so
        /// a new time can be chosen.
        /// </summary>
        private void PublishDueByInPastNotification()
        {
            var notification = new DetailedNotification
            {
                Caption = Resources.DueByInPastCaption,
                Content = Resources.DueByInPastContent,
                MessageType = MessageType.Error,
                Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                Callback = notificationResult =>
                {
                    _datePicker.SelectedDateTime = _datePicker.DefaultDateTime;
                    TryOpenCalendar();
                }
            };
            _notificationService.RaiseNotification(notification);
        }

        /// <summary>
        /// Closes the calendar before publishing the close request for the recorder.
        /// </summary>
        private void RequestRecorderClose()
        {
            CloseCalendar();
            _eventAggregator.GetEvent<CloseRecorderEvent>().Publish(new CloseRecorderEventArgs());
        }

        /// <summary>
        /// Returns dueByValid as it stands when RaiseConfirmation returns. Confirming sets it true;
        /// declining reopens the calendar and sets _defaultDueByDateModifiedAfterWarning, so the
        /// next calendar close calls Send again.
        /// </summary>
        private bool WarnDueByIsDefault()
        {
            var dateToShow = _task.RequiredBy.Value.ToLocalTime();
            var dueByValid = false;
            var notification = new DetailedConfirmation
            {
                Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                Caption = Resources.DueByIsDefaultCaption,
                Content = string.Format(Resources.DueByIsDefaultContent, dateToShow.ToShortTimeString(), dateToShow.ToLongDateString()),
                MessageType = MessageType.Warning,
                Callback = confirmationResult =>
                {
                    if (confirmationResult.Confirmed)
                    {
                        dueByValid = true;
                    }
                    else
                    {
                        TryOpenCalendar();
                        _defaultDueByDateModifiedAfterWarning = true;
                        dueByValid = false;
                    }
                }
            };
            _notificationService.RaiseConfirmation(notification);
            return dueByValid;
        }

        /// <summary>
        /// Sets IsCalendarShowing to false first and then to the result, so a reopen always passes
        /// through a closed state. Only due-by tasks get the calendar, with a missing date
        /// defaulted first.
        /// </summary>
        private void TryOpenCalendar()
        {
            _datePicker.IsCalendarShowing = false;
            var showingCalendar = TaskHasDueByPriority();

            if (showingCalendar)
            {
                SetUninitializedDateTimeToDefault();
            }
            _datePicker.IsCalendarShowing = showingCalendar;
        }

        /// <summary>
        /// Callers reach this only after TaskHasDueByPriority or Validate's null check, so a task
        /// is set. It is skipped while SelectedDateUpdated is null, that is, during CurrentTask
        /// setup.
        /// </summary>
        private void SetUninitializedDateTimeToDefault()
        {
            if (!_task.RequiredBy.HasValue && _datePicker.SelectedDateUpdated != null)
            {
                _datePicker.SelectedDateTime = _datePicker.DefaultDateTime;
                _isDefaultDueByTime = true;
                OnPropertyChanged(() => PriorityToolTip);
            }
        }

        private void CloseCalendar()
        {
            _datePicker.IsCalendarShowing = false;
        }

        /// <summary>
        /// After a declined default-date warning, closing the calendar retries Send, which now
        /// skips that warning. CalendarClosedEvent is published either way.
        /// </summary>
        private void OnCalendarClosed()
        {
            if (_defaultDueByDateModifiedAfterWarning)
            {
                Send();
            }
            _eventAggregator.GetEvent<CalendarClosedEvent>().Publish(new CalendarClosedEventArgs());
        }

        /// <summary>
        /// States can be chosen only for non-draft tasks that are not being split; SelectState's
        /// CanExecute uses this.
        /// </summary>
        public bool ShowStateSelection
        {
            get { return !IsDraft && TaskIsNotBeingSplit; }
        }
    }

    
}
