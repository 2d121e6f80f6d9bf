/*
 * Backs a prompt that lists tasks found on a portable device and lets the user choose which to
 * import, set each task's worktype, priority, workflow and due-by date, and, in on-behalf-of mode,
 * pick the author first. OnNavigatedTo reads the task list, mode and submit callback from the
 * navigation parameters. It loads priorities and the lookup lists before wrapping each task,
 * because the task wrappers take their default workflow and due-by flag from those lists. One
 * shared date picker serves every task, so its SelectedDateUpdated handler is reset before it is
 * pointed at another task. Submitting checks rights and due dates, passes the selected tasks and
 * author id to the callback, then raises RequestClose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using IApplicationDispatcherWrapper = TalraLio.Client.Common.Infrastructure.Presentation.IApplicationDispatcherWrapper;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.Validation;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Devices.Events;
using TalraLio.Client.Module.Devices.Model;
using TalraLio.Client.Module.Devices.Properties;
using TalraLio.Core;
using TalraLio.NetCommon;
using DevExpress.Mvvm.Native;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Devices.ViewModel
{
    public class PromptViewModel : BindableBase, IPromptViewModel, ICloseable
    {
        /// <summary>
        /// Raised only for the worktype notice, whose callback saves the "do not show again"
        /// choice; other messages go through NotificationEvent on the event aggregator.
        /// </summary>
        private readonly InteractionRequest<INotification> _notificationRequest = new InteractionRequest<INotification>();
        private IUserFormField _userSearch;
        private readonly IUserSearchFactory _userSearchFactory;
        private readonly ObservableCollection<IWorkflowViewModel> _workflows = new ObservableCollection<IWorkflowViewModel>();
        private readonly ObservableCollection<IPriorityViewModel> _priorities = new ObservableCollection<IPriorityViewModel>();
        private readonly ObservableCollection<IWorkTypeViewModel> _worktypes = new ObservableCollection<IWorkTypeViewModel>();
        private string _descriptionText = Resources.DeviceDetectedSubtitle;
        private string _submitText = Resources.SubmitSelected;
        /// <summary>
        /// A no-op until OnNavigatedTo replaces it with a callback of the matching type from the
        /// navigation parameters.
        /// </summary>
        private Action<IList<IPortableTask>, Guid> _submitAction = (d, e) => { };
        private bool _selectAll;
        private bool _isOnBehalfOf;
        /// <summary>
        /// Starts true and is set false by OnNavigatedTo when no tasks are passed in;
        /// FormHasTasksForSubmission then stops requiring a selected task.
        /// </summary>
        private bool _allowTaskSelection = true;
        /// <summary>
        /// Starts with an empty handler, so raising it never fails for lack of subscribers.
        /// </summary>
        public event Action RequestClose = () => { };

        /// <summary>
        /// The picker range runs from midnight today to the same date five years on; at 14:30 on
        /// any day, MinValue is 00:00 that day and MaxValue is 00:00 five years later.
        /// </summary>
        public PromptViewModel(ISession session, IUserSearchFactory userSearchFactory, IDatePickerViewModel datePicker, IDateTimeWrapper dateTimeWrapper, IApplicationDispatcherWrapper applicationDispatcherWrapper, IEventAggregator eventAggregator)
        {
            var now = dateTimeWrapper.Now;
            _session = session;
            _datePicker = datePicker;
            _applicationDispatcherWrapper = applicationDispatcherWrapper;
            _eventAggregator = eventAggregator;
            _datePicker.IsCalendarShowing = false;
            _datePicker.MinValue = new DateTime(now.Year, now.Month, now.Day);
            _datePicker.MaxValue = _datePicker.MinValue.AddYears(5);
            _datePicker.DateTimeValidator = new DateTimeValidator()
                                            {
                                                RuleSet = new TalraLioNowDueByValidationRuleSet()
                                            };
            PortableTasks = new ObservableCollection<IPortableTaskViewModel>();
            _userSearchFactory = userSearchFactory;
            _workDataService = session.GetService<IWorkDataService>();
            _priorityService = session.GetService<IPriorityService>();
            _loggerService = session.GetService<API.ILoggerService>();
            _userSettingsService = session.GetService<IUserSettingsService>();
            _userRightService = session.GetService<IUserRightService>();
            // Reading UserSearch here creates the search field through the factory, so both
            // handlers are attached once, at construction.
            UserSearch.SearchUpdated += OnUserSearchUpdated;
            UserSearch.SearchStarted += OnUserSearchStarted;
        }

        #region calendar

        public ICommand OpenCalendarButtonCommand => _openCalendarButtonCommand ??= new DelegateCommand<IPortableTaskViewModel>(ExecuteOpenCalendarButton);

        /// <summary>
        /// Clearing SelectedDateUpdated first detaches any task the picker last served, so a picked
        /// date reaches only this task.
        /// </summary>
        private void ExecuteOpenCalendarButton(IPortableTaskViewModel portableTaskViewModel)
        {
            _datePicker.IsCalendarShowing = false;
            _datePicker.SelectedDateUpdated = null;
            ShowCalendarControl(portableTaskViewModel);
        }

        /// <summary>
        /// Reacts only to a changed SelectedPriority; other field updates are ignored.
        /// </summary>
        public ICommand OpenCalendarCommand => _openCalendarCommand ??= new DelegateCommand<ValueUpdatedEventArgs>(OpenCalendarComboBox, x => true);

        public ICommand CalendarClosedCommand => _calendarClosedCommand ??= new DelegateCommand(ExecuteCalendarClosed);

        private void ExecuteCalendarClosed()
        {
            _datePicker.IsCalendarShowing = false;
            _datePicker.SelectedDateUpdated = null;
        }

        private void OpenCalendarComboBox(ValueUpdatedEventArgs args)
        {
            var portableTaskViewModel = args.PortableTask;
            if (args.Field == nameof(IPortableTaskViewModel.SelectedPriority) && args.ValueChanged)
            {
                OpenCalendar(portableTaskViewModel);
            }

        }

        /// <summary>
        /// A task with no RequiredBy first gets the picker default. A due-by priority then opens
        /// the calendar for the task. Any other priority clears RequiredBy through HideCalendar, so
        /// only due-by tasks keep a date.
        /// </summary>
        private void OpenCalendar(IPortableTaskViewModel portableTaskViewModel)
        {
            if (portableTaskViewModel != null)
            {
                if (portableTaskViewModel.RequiredBy == null)
                {
                    portableTaskViewModel.SetDueByDate(_datePicker.DefaultDateTime);
                }

                var selectedPriority = Priorities.FirstOrDefault(x => x.Id == portableTaskViewModel.SelectedPriority);
                if (selectedPriority != null && selectedPriority.Priority.EscalateType == (int)EscalateType.DueBy)
                {
                    portableTaskViewModel.IsDueBy = true;
                    ShowCalendarControl(portableTaskViewModel);
                }
                else
                {
                    portableTaskViewModel.IsDueBy = false;
                    HideCalendar(portableTaskViewModel);
                }
            }
        }

        /// <summary>
        /// Clears the task's date and detaches the picker from every task.
        /// </summary>
        private void HideCalendar(IPortableTaskViewModel portableTaskViewModel)
        {
            portableTaskViewModel.RequiredBy = null;
            _datePicker.IsCalendarShowing = false;
            _datePicker.SelectedDateUpdated = null;
        }

        /// <summary>
        /// The work is queued through the dispatcher, so the picker is updated later on the UI
        /// thread and not inside the current call. A stored date is converted to local time before
        /// display; with none, the picker default is shown. SetDueByDate is added to the handler,
        /// so later picks are written to this task.
        /// </summary>
        private void ShowCalendarControl(IPortableTaskViewModel portableTaskViewModel)
        {
            _applicationDispatcherWrapper.BeginInvoke(new Action(() =>
                                                                 {
                                                                     DateTime? portableTaskRequiredBy = null;

                                                                     if (portableTaskViewModel.RequiredBy != null)
                                                                     {
                                                                         portableTaskRequiredBy = portableTaskViewModel.RequiredBy.Value.ToLocalTime();
                                                                     }

                                                                     _datePicker.SelectedDateTime = portableTaskRequiredBy ?? _datePicker.DefaultDateTime;
                                                                     _datePicker.IsCalendarShowing = true;
                                                                     _datePicker.SelectedDateUpdated += portableTaskViewModel.SetDueByDate;
                                                                 }));
        }

        public IDatePickerViewModel DatePicker => _datePicker;

        #endregion

        /// <summary>
        /// Besides itself, raises change notices for AuthorSelected, SubmitIsEnabled and
        /// CanEditTasks, which all read this flag.
        /// </summary>
        public bool IsOnBehalfOf
        {
            get => _isOnBehalfOf;
            internal set
            {
                if (_isOnBehalfOf != value)
                {
                    _isOnBehalfOf = value;
                    OnPropertyChanged(() => IsOnBehalfOf);
                    OnPropertyChanged(() => AuthorSelected);
                    OnPropertyChanged(() => SubmitIsEnabled);
                    OnPropertyChanged(() => CanEditTasks);
                }
            }
        }

        /// <summary>
        /// SubmitIsEnabled reads this flag through FormHasTasksForSubmission, so its notice is
        /// raised too.
        /// </summary>
        public bool AllowTaskSelection
        {
            get => _allowTaskSelection;
            internal set
            {
                if (_allowTaskSelection != value)
                {
                    _allowTaskSelection = value;
                    OnPropertyChanged(() => AllowTaskSelection);
                    OnPropertyChanged(() => SubmitIsEnabled);
                }
            }
        }

        /// <summary>
        /// An empty Guid means no author; OnUserSearchStarted resets the id to empty while a search
        /// runs.
        /// </summary>
        public bool AuthorSelected
        {
            get { return UserSearch.Id != Guid.Empty; }
        }

        public string DescriptionText
        {
            get
            {
                return _descriptionText;
            }
            set
            {
                if (_descriptionText != value)
                {
                    _descriptionText = value;
                    OnPropertyChanged(() => DescriptionText);
                }
            }
        }

        public string SubmitText
        {
            get
            {
                return _submitText;
            }
            set
            {
                if (_submitText != value)
                {
                    _submitText = value;
                    OnPropertyChanged(() => SubmitText);
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this has no equality check: every assignment is copied to the
        /// Import flag of every task, including one that changes nothing.
        /// </summary>
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                PortableTasks.ForEach(x => x.Import = value);
                OnPropertyChanged(() => SelectAll);
                OnPropertyChanged(() => SubmitIsEnabled);
            }
        }

        /// <summary>
        /// The steps run in a fixed order. A rights failure shows a warning whose callback closes
        /// the prompt. A past due date shows an error and leaves the prompt open for correction.
        /// Otherwise only tasks marked Import are submitted with the author id, which is Guid.Empty
        /// when none was chosen, and the prompt closes.
        /// </summary>
        private void ExecuteCallBack()
        {
            if (!UserHasRightsForPortableDevice())
            {
                var notificationEvent = _eventAggregator.GetEvent<NotificationEvent>();
                var notification = new DetailedNotification
                {
                    Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                    Caption = Resources.UnableToImportCaption,
                    Content = Resources.MissingRightsMessageContent,
                    MessageType = MessageType.Warning,
                    Callback = n => RequestClose(),
                };
                notificationEvent.Publish(notification);
                return;
            }

            if (_submitAction != null)
            {
                if (!ValidateTasks())
                {
                    var notificationEvent = _eventAggregator.GetEvent<NotificationEvent>();
                    var notification = new DetailedNotification
                    {
                        Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                        Caption = Resources.UnableToImportCaption,
                        Content = Resources.TasksHaveInvalidDueBy,
                        MessageType = MessageType.Error
                    };
                    notificationEvent.Publish(notification);
                    return;
                }

                var tasks = PortableTasks.Where(x => x.Import).Select(task => task.PortableTask).ToList();
                _submitAction(tasks, UserSearch.Id);
            }
            RequestClose();
        }

        /// <summary>
        /// Only tasks marked for import that have a date are checked; an imported task due
        /// yesterday makes this false, while an unselected one due yesterday is ignored.
        /// </summary>
        private bool ValidateTasks()
        {
            return !PortableTasks.Where(task => task.RequiredBy.HasValue && task.Import).Any(task => task.RequiredBy.Value < DateTime.Now);
        }

        /// <summary>
        /// Passes three rights as one set to UserHasSubsetOfRights and returns its answer.
        /// </summary>
        private bool UserHasRightsForPortableDevice()
        {
            var userRights = new List<Guid>
            {
                PelriRo.UserRights.FileImport,
                PelriRo.UserRights.SubmitOnBehalfOf,
                PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser
            };

            return _userRightService.UserHasSubsetOfRights(userRights);
        }

        private readonly ISession _session;
        private readonly IWorkDataService _workDataService;
        private readonly IPriorityService _priorityService;
        private readonly IUserRightService _userRightService;
        private DelegateCommand _submitTaskCommand;
        private readonly API.ILoggerService _loggerService;
        private bool _doNotShowNotification;
        private readonly IUserSettingsService _userSettingsService;
        private DelegateCommand<ValueUpdatedEventArgs> _openCalendarCommand;
        private DelegateCommand<IPortableTaskViewModel> _openCalendarButtonCommand;
        private DelegateCommand _calendarClosedCommand;
        private readonly IDatePickerViewModel _datePicker;
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Built on first access and reused afterwards, like the calendar commands.
        /// </summary>
        public ICommand SubmitCommand => _submitTaskCommand ?? (_submitTaskCommand = new DelegateCommand(ExecuteCallBack));

        public ObservableCollection<IPortableTaskViewModel> PortableTasks { get; set; }

        /// <summary>
        /// The "is true" test makes a missing or non-boolean flag count as false.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            IsOnBehalfOf = parameters[PromptParameterKeys.IsOnBehalfOf] is true
                           && (bool)parameters[PromptParameterKeys.IsOnBehalfOf];

            // This runs before tasks are wrapped, since CreatePortableTaskViewModel reads the
            // workflows and SetDueByFlagIfEscalateTypeIsPrompt reads the priorities.
            LoadWorktypesWorkflowsAndPriorities();

            var tasks = (IList<IPortableTask>)parameters[PromptParameterKeys.Tasks];
            // The callback is replaced only when the parameter has the exact delegate type;
            // otherwise the no-op stays.
            if (parameters[PromptParameterKeys.SubmitTasks] is Action<IList<IPortableTask>, Guid>)
            {
                _submitAction = (Action<IList<IPortableTask>, Guid>)parameters[PromptParameterKeys.SubmitTasks];
            }

            if (tasks != null && tasks.Count > 0)
            {
                PopulatePortableTasks(tasks);
            }
            else
            {
                AllowTaskSelection = false;
            }

            // On-behalf-of mode with no tasks to choose from gets its own subtitle and button
            // text.
            if (IsOnBehalfOf && !AllowTaskSelection)
            {
                DescriptionText = Resources.DeviceDetectedSubtitleOnBehalf;
                SubmitText = Resources.SubmitDictations;
            }

            // Every task starts selected for import, which also raises SubmitIsEnabled.
            SelectAll = true;

            _doNotShowNotification = _userSettingsService.GetLocalSetting<bool>("IWRDoNotShowConfirmation");
        }

        /// <summary>
        /// In on-behalf-of mode workflows and worktypes wait until an author is chosen, while
        /// priorities are always loaded. A failure is logged and shows an error whose callback
        /// closes the prompt.
        /// </summary>
        private void LoadWorktypesWorkflowsAndPriorities()
        {
            try
            {
                if (!IsOnBehalfOf)
                {
                    InitializeWorkflowsAndWorktypes(_session.UserId);
                }

                InitializePriorities();
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex, $"Failed to load workflows when opening device sync prompt.");
                ShowWorkflowInitialisationError();
            }
        }

        /// <summary>
        /// Each wrapper is subscribed so that Import and SelectedWorktype changes reach this view
        /// model. The due-by flag is then set from the task's starting priority.
        /// </summary>
        private void PopulatePortableTasks(IList<IPortableTask> tasks)
        {
            foreach (var task in tasks)
            {
                var portableTaskViewModel = CreatePortableTaskViewModel(task);
                PortableTasks.Add(portableTaskViewModel);
                portableTaskViewModel.PropertyChanged += PortableTaskViewModelPropertyChanged;
                SetDueByFlagIfEscalateTypeIsPrompt(portableTaskViewModel);
            }

            OnPropertyChanged(() => PortableTasks);
        }

        /// <summary>
        /// Stops at the first priority matching the task that escalates by due date, marking the
        /// task due-by and giving it the picker default.
        /// </summary>
        private void SetDueByFlagIfEscalateTypeIsPrompt(IPortableTaskViewModel portableTaskViewModel)
        {
            foreach (var priority in _priorities)
            {
                if (portableTaskViewModel.SelectedPriority == priority.Priority.Id && priority.Priority.EscalateType == (int)EscalateType.DueBy)
                {
                    portableTaskViewModel.IsDueBy = true;
                    portableTaskViewModel.SetDueByDate(_datePicker.DefaultDateTime);
                    break;
                }
            }
        }

        /// <summary>
        /// Import changes only refresh SubmitIsEnabled. A worktype change copies the worktype's
        /// priority and workflow onto the task. SingleOrDefault throws InvalidOperationException if
        /// two entries share an id.
        /// </summary>
        private void PortableTaskViewModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(IPortableTaskViewModel.Import))
            {
                OnPropertyChanged(() => SubmitIsEnabled);
            }
            else if (propertyChangedEventArgs.PropertyName == nameof(IPortableTaskViewModel.SelectedWorktype))
            {
                var portableTaskViewModel = (IPortableTaskViewModel)sender;

                var selectedWorktype = Worktypes.SingleOrDefault(x => x.Id == portableTaskViewModel.SelectedWorktype);
                if (selectedWorktype != null)
                {
                    // Find priority and workflow that are tied to selected worktype
                    var priority = Priorities.SingleOrDefault(x => x.Id == selectedWorktype.PriorityId);
                    var workflow = Workflows.SingleOrDefault(x => x.Id == selectedWorktype.WorkflowId);

                    // The notice is raised once, before either value is applied, when at least one
                    // linked value exists.
                    if (priority != null || workflow != null)
                    {
                        PublishIWRNotification();
                    }

                    // Set priority and workflow if found
                    if (priority != null)
                    {
                        portableTaskViewModel.SelectedPriority = priority.Id;
                        // Setting the priority here does not pass through OpenCalendarCommand, so
                        // the due-by handling for the new priority runs directly.
                        OpenCalendar(portableTaskViewModel);
                    }

                    if (workflow != null)
                    {
                        portableTaskViewModel.SelectedWorkflow = workflow.Id;
                    }
                }
            }
        }

        public IInteractionRequest NotificationRequest => _notificationRequest;

        /// <summary>
        /// Skipped when the user has opted out; the close callback stores the checkbox state under
        /// the same setting key OnNavigatedTo reads.
        /// </summary>
        private void PublishIWRNotification()
        {
            if (!_doNotShowNotification)
            {
                var notification = new DetailedNotification
                {
                    Title = Resources.IWRNotificationTitle,
                    ShowDoNotShowAgainCheckBox = true,
                    Caption = Resources.IWRNotificationCaption,
                    Content = Resources.IWRNotificationContent
                };
                _notificationRequest.Raise(notification, SetDoNotShowAgain);
            }
        }

        private void SetDoNotShowAgain(INotification notification)
        {
            // Only a DetailedNotification carries the checkbox state; any other notification type
            // changes nothing.
            if (notification is DetailedNotification detailedNotification)
            {
                _doNotShowNotification = detailedNotification.DoNotShowAgain;
                _userSettingsService.SetLocalSetting("IWRDoNotShowConfirmation", _doNotShowNotification);
            }
        }

        public ObservableCollection<IWorkflowViewModel> Workflows => _workflows;
        public ObservableCollection<IPriorityViewModel> Priorities => _priorities;
        public ObservableCollection<IWorkTypeViewModel> Worktypes => _worktypes;

        /// <summary>
        /// Lists are appended to, not cleared; OnUserSearchUpdated clears them before calling this.
        /// With work data, Draft always comes first, followed by the other workflows except the
        /// custom destination one, by SortOrder. Worktypes get a placeholder entry first, then
        /// enabled voice worktypes by name. The worktype column notice is raised even when no work
        /// data is returned.
        /// </summary>
        private void InitializeWorkflowsAndWorktypes(Guid userId)
        {
            var workData = _workDataService.GetUserWorkData(userId, true);
            if (workData != null)
            {
                // We only draft flag voice tasks.
                _workflows.Add(new WorkflowViewModel(new Workflow() { Id = PelriRo.DictationState.Draft, Name = Resources.Draft }));
                foreach (var workflow in workData.Workflows.Where(wf => wf.Id != WellKnownGuids.CustomDestinationWorkflow).OrderBy(x => x.SortOrder))
                {
                    _workflows.Add(new WorkflowViewModel(workflow));
                }

                var emptyWorktype = WorkTypeViewModel.CreateEmptyWorkType();
                emptyWorktype.Name = Resources.SelectWorktypeCaption;
                _worktypes.Add(emptyWorktype);

                var worktypes = workData.WorkTypes.Where(w => w.Usage == WorkTypeUsage.Voice && w.Disabled == false).OrderBy(x => x.Name).ToList();

                _worktypes.AddRange(worktypes.Select(x => new WorkTypeViewModel(x)));
            }

            OnPropertyChanged(() => IsWorktypeColumnVisible);
        }

        /// <summary>
        /// Called once per navigation and never cleared, so priorities stay the same when the
        /// author changes.
        /// </summary>
        private void InitializePriorities()
        {
            var priorities = _priorityService.GetAll();
            if (priorities != null)
            {
                foreach (var priority in priorities.OrderBy(x => x.Order))
                {
                    _priorities.Add(new PriorityViewModel(priority));
                }
            }
        }

        private IPortableTaskViewModel CreatePortableTaskViewModel(IPortableTask portableTask)
        {
            return new PortableTaskViewModel(portableTask)
            {
                SelectedWorkflow = GetDefaultWorkflow()
            };
        }

        /// <summary>
        /// Picks the non-Draft workflow with the smallest SortOrder, taking the first one found on
        /// a tie. With Draft, A (2) and B (1) it returns B. With only Draft or an empty list it
        /// returns Guid.Empty.
        /// </summary>
        private Guid GetDefaultWorkflow()
        {
            var defaultWorkflow = _workflows.FirstOrDefault(x => x.Id != PelriRo.DictationState.Draft
            && _workflows.Any(w => w.Id != PelriRo.DictationState.Draft)
            && x.SortOrder == _workflows.Where(z => z.Id != PelriRo.DictationState.Draft).Min(y => y.SortOrder));

            return defaultWorkflow?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Created lazily on first read, with a data provider built from the current session.
        /// </summary>
        public IUserFormField UserSearch => _userSearch ?? (_userSearch = _userSearchFactory.CreateUserSearchField(new VoiceImportBehalfOfUserDataProviderStrategy(_session)));

        /// <summary>
        /// The selected option is cast directly to UserSearchFieldOption. Workflows and worktypes
        /// are reloaded for the chosen author and every task is reset to the new default workflow.
        /// If loading fails, both lists stay empty and the default is Guid.Empty.
        /// </summary>
        private void OnUserSearchUpdated(object sender, FormFieldOption selectedItem)
        {
            var userSearchFieldOption = (UserSearchFieldOption)selectedItem;
            UserSearch.Id = userSearchFieldOption.Id;

            _workflows.Clear();
            _worktypes.Clear();

            try
            {
                InitializeWorkflowsAndWorktypes(UserSearch.Id);
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex, $"Failed to load workflows when device sync author was selected.");
                ShowWorkflowInitialisationError();
            }

            var defaultWorkflow = GetDefaultWorkflow();

            foreach (var portableTaskViewModel in PortableTasks)
            {
                portableTaskViewModel.SelectedWorkflow = defaultWorkflow;
            }

            OnPropertyChanged(() => AuthorSelected);
            OnPropertyChanged(() => CanEditTasks);
            OnPropertyChanged(() => SubmitIsEnabled);
        }

        private void ShowWorkflowInitialisationError()
        {
            var notificationEvent = _eventAggregator.GetEvent<NotificationEvent>();
            var notification = new DetailedNotification
            {
                Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                Caption = Resources.WorkflowsCouldNotBeLoadedCaption,
                Content = Resources.WorkflowsCouldNotBeLoadedContent,
                MessageType = MessageType.Error,
                Callback = _ => RequestClose(),
            };
            notificationEvent.Publish(notification);
        }

        /// <summary>
        /// A new search clears the author and workflows, disabling submit until a result is chosen;
        /// worktypes are left as they are.
        /// </summary>
        private void OnUserSearchStarted(object sender, EventArgs e)
        {
            UserSearch.Id = Guid.Empty;
            Workflows.Clear();
            OnPropertyChanged(() => AuthorSelected);
            OnPropertyChanged(() => SubmitIsEnabled);
        }

        /// <summary>
        /// For example, on-behalf-of mode with no author gives false even when every task is
        /// selected.
        /// </summary>
        public bool SubmitIsEnabled => AuthorIsValid && FormHasTasksForSubmission;

        /// <summary>
        /// Greater than one because the placeholder worktype is always the first entry, so the
        /// column shows only when a real worktype exists.
        /// </summary>
        public bool IsWorktypeColumnVisible => Worktypes.Count() > 1;

        private bool AuthorIsValid
        {
            get
            {
                if(IsOnBehalfOf)
                {
                    return AuthorSelected;
                }

                return true;
            }
        }

        /// <summary>
        /// Outside on-behalf-of mode tasks are always editable; inside it, only once an author is
        /// chosen.
        /// </summary>
        public bool CanEditTasks => AuthorSelected || !IsOnBehalfOf;

        private bool FormHasTasksForSubmission
        {
            get
            {
                if(AllowTaskSelection)
                {
                    return TaskSelectedForSubmission;
                }

                return true;
            }
        }

        /// <summary>
        /// True when at least one task is marked for import; an empty task list gives false.
        /// </summary>
        private bool TaskSelectedForSubmission
        {
            get
            {
                var tasksSelected = false;

                foreach (var taskSelected in PortableTasks.Where(x => x.Import))
                {
                    tasksSelected = true;
                }

                return tasksSelected;
            }
        }
    }
}
