/*
 * Wraps a Task model for data binding, passing most property reads and writes straight through to
 * the task and raising change notifications where the UI needs them. The constructor copies the
 * task's files and comments into observable collections and writes them back to the task whenever
 * they change. It also records the task's starting workflow, step and status, so that switching
 * back to the starting workflow restores them. When task options are supplied, it builds the
 * workflow, work type and priority lists, selects the task's current values, and requires a time
 * tracker. Setting Workflow sets WorkflowStep, which sets WorkflowStepState, and each of these
 * writes through to the task.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.API.Model.Extensions;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.API.Model.TimeTracking;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using IDateTimeWrapper = TalraLio.Client.Common.Infrastructure.Wrappers.IDateTimeWrapper;
using DateTimeWrapper = TalraLio.Client.Common.Infrastructure.Wrappers.DateTimeWrapper;
using TalraLio.Client.Models.Deadline;
using TalraLio.Client.Models.Helpers;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace TalraLio.Client.Models
{
    public class TaskViewModel : BindableBase, ITaskViewModel
    {
        protected readonly Task _task;
        /// <summary>
        /// Snapshot of the task's workflow, step and status taken at construction. The Workflow
        /// setter compares against _initialWorkflow and restores _initialStep and _initialStatus
        /// when the user returns to that workflow.
        /// </summary>
        private readonly Guid _initialStep;
        private readonly Guid _initialWorkflow;
        private readonly Status _initialStatus;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        private IWorkflowViewModel _workflow;
        private IPriorityViewModel _priority;
        private IWorkflowStateViewModel _workflowStepState;
        private IWorkTypeViewModel _workType;
        private ObservableCollection<TaskFile> _files;
        private TaskCommentViewModelCollection _comments;
        private IWorkflowStepViewModel _workflowStep;
        private IDictionary<string, string> _customAttributes;
        /// <summary>
        /// Assigned only on the options path of the constructor and null otherwise, which is why
        /// the time capture methods check it before use.
        /// </summary>
        private readonly ITimeTrackerInternal _timeTracker;
        /// <summary>
        /// Most recently accepted deadline record, exposed as DeadlineInformation and used by
        /// AddDeadlineInformationRecord to skip re-adding the same instance.
        /// </summary>
        private IDeadlineInformationViewModel _latestDeadlineInformation;
        private readonly ITaskService _taskService;
        private readonly IUserRightService _userRightService;
        private readonly IDeadlineStateViewModelBuilder _deadlineStateViewModelBuilder;

        /// <summary>
        /// Passes null options, so no workflow, work type or priority lists are built and no time
        /// tracker is attached.
        /// </summary>
        public TaskViewModel(Task task, ITaskService taskService, ITaskPropertiesFormatHelper taskPropertiesFormatHelper, IDeadlineStateViewModelBuilder deadlineStateViewModelBuilder, IDateTimeWrapper dateTimeWrapper, IUserRightService userRightService) 
            : this(task, taskOptions: null, taskService, taskPropertiesFormatHelper, deadlineStateViewModelBuilder, dateTimeWrapper, userRightService)
        {
        }

        /// <summary>
        /// Uses a new DateTimeWrapper as the clock for comment handling and time capture.
        /// </summary>
        public TaskViewModel(Task task, TaskOptions taskOptions, ITaskService taskService, ITaskPropertiesFormatHelper taskPropertiesFormatHelper, IDeadlineStateViewModelBuilder deadlineStateViewModelBuilder, IUserRightService userRightService)
            : this(task, taskOptions, taskService, taskPropertiesFormatHelper, deadlineStateViewModelBuilder, new DateTimeWrapper(), userRightService)
        {
        }

        /// <summary>
        /// Throws ArgumentNullException when the task, service, format helper, deadline builder or
        /// clock is null.
        /// </summary>
        public TaskViewModel(Task task, TaskOptions taskOptions, ITaskService taskService, ITaskPropertiesFormatHelper taskPropertiesFormatHelper, IDeadlineStateViewModelBuilder deadlineStateViewModelBuilder, IDateTimeWrapper dateTimeWrapper, IUserRightService userRightService)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            if (taskService == null)
            {
                throw new ArgumentNullException(nameof(taskService));
            }

            if (taskPropertiesFormatHelper == null)
            {
                throw new ArgumentNullException(nameof(taskPropertiesFormatHelper));
            }

            if (deadlineStateViewModelBuilder == null)
            {
                throw new ArgumentNullException(nameof(deadlineStateViewModelBuilder));
            }

            if (dateTimeWrapper == null)
            {
                throw new ArgumentNullException(nameof(dateTimeWrapper));
            }

            _task = task;
            _taskService = taskService;
            _userRightService = userRightService;
            _deadlineStateViewModelBuilder = deadlineStateViewModelBuilder;
            _dateTimeWrapper = dateTimeWrapper;
            // Starts from the task's file list, or from an empty collection when the task has
            // none. The handler attached below writes the collection back to the task on every
            // change.
            Files = _task.Files != null
                        ? new ObservableCollection<TaskFile>(_task.Files)
                        : new ObservableCollection<TaskFile>();
            Files.CollectionChanged += FilesOnCollectionChanged;

            // The comment collection is given the same clock as the rest of the view model and is
            // filled before its handler is attached, so the initial load does not rewrite
            // _task.Comments.
            _comments = new TaskCommentViewModelCollection(_dateTimeWrapper);
            Comments.AddRange(_task.Comments);
            Comments.CollectionChanged += OnCommentsCollectionChanged;

            // These snapshots must be taken before SetWorkflows runs, because it looks up the
            // starting workflow and step by these ids.
            _initialWorkflow = _task.Workflow.Id;
            _initialStep = _task.WorkflowStep;
            _initialStatus = _task.Status;
            _customAttributes = _task.CustomAttributes;
            ProfilingSourceId = task.ProfilingSourceId;
            FormattedReferenceId = taskPropertiesFormatHelper.GetTaskId(_task);
            // Without options, the setup below is skipped, including the time tracker check and
            // the view mode.
            if (taskOptions == null)
            {
                return;
            }

            // Assigning Workflow inside SetWorkflows runs the full setter, so during construction
            // it also sets WorkflowSetByUser, reselects the step, restores the initial status and
            // raises WorkflowChanged.
            SetWorkflows(taskOptions.Workflows);
            SetWorkTypes(taskOptions.WorkTypes, task.WorkTypeId, (TaskType)task.TaskType);
            // SetPriorities stores the selection in the field directly, so PriorityChanged is not
            // raised and _task.Priority is left as it is.
            SetPriorities(taskOptions.Priorities, task.Priority.Id);
            
            // Throws ArgumentException on the options path when the task's tracker does not
            // implement ITimeTrackerInternal.
            _timeTracker = _task.TimeTracker as ITimeTrackerInternal;
            if (_timeTracker == null)
            {
                throw new ArgumentException("The task does not support time tracking");
            }

            SetViewMode();
        }

        private void SetDeadlineState(List<DeadlineState> deadlineStates, DeadlineInformation deadlineInformation)
        {
            if (deadlineStates.Any())
            {
                var deadlineStateViewModels = _deadlineStateViewModelBuilder.Build(deadlineStates);

                if (deadlineStateViewModels.Any(x => x.Id == deadlineInformation.StateId))
                {
                    _latestDeadlineInformation = new DeadlineInformationViewModel(deadlineInformation, deadlineStateViewModels);
                }
            }
            else
            {
                throw new InvalidOperationException("No Deadline Management ruleset is configured");
            }
        }

        public Guid Id => _task.Id;

        /// <summary>
        /// Returns the DateTime part of the task's Created value.
        /// </summary>
        public DateTime Created => _task.Created.DateTime;

        public DateTime? CompletionDate => _task.Completed;

        /// <summary>
        /// Filled by SetViewMode on the options path as a bitwise combination of modes.
        /// </summary>
        public TaskViewMode ViewMode { get; set; }

        /// <summary>
        /// The setter only stores the collection and notifies. The task's file list is updated by
        /// FilesOnCollectionChanged, which the constructor attaches to the initial collection only.
        /// </summary>
        public ObservableCollection<TaskFile> Files
        {
            get { return _files; }
            set
            {
                _files = value;
                OnPropertyChanged(() => Files);
            }
        }
        
        public TaskCommentViewModelCollection Comments => _comments;

        public IList<IWorkTypeViewModel> WorkTypes { get; private set; }

        /// <summary>
        /// Raises ProfilingSourceChanged only when the value actually differs, and raises no
        /// PropertyChanged. The constructor assigns the task's own value, so no event fires then.
        /// </summary>
        public Guid? ProfilingSourceId 
        { 
            get => _task.ProfilingSourceId;
            set
            {
                if (_task.ProfilingSourceId != value)
                {
                    _task.ProfilingSourceId = value;
                    ProfilingSourceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// A null value clears the selection but leaves the task's WorkTypeId and WorkTypeName
        /// unchanged. A work type with a null name is stored on the task as an empty string.
        /// </summary>
        public IWorkTypeViewModel WorkType
        {
            get => _workType;
            set
            {
                _workType = value;
                if (_workType != null)
                {
                    _task.WorkTypeId = _workType.Id;
                    _task.WorkTypeName = _workType.Name ?? string.Empty;
                }

                OnPropertyChanged(() => WorkType);
            }
        }

        public IDeadlineInformationViewModel DeadlineInformation => _latestDeadlineInformation;

        /// <summary>
        /// Adds the record only if it is not the current instance and no existing record on the
        /// task has the same ChangeIndex. For example, if the task holds records with indexes 1 and
        /// 2, a new record with index 2 is ignored, while one with index 3 is appended, becomes
        /// current, and raises PropertyChanged.
        /// </summary>
        public void AddDeadlineInformationRecord(IDeadlineInformationViewModel deadlineInformationViewModel)
        {
            if (_latestDeadlineInformation != deadlineInformationViewModel
                && _task.DeadlineInformation.All(x => x.ChangeIndex != deadlineInformationViewModel.DeadlineInformation.ChangeIndex))
            {
                _task.DeadlineInformation.Add(deadlineInformationViewModel.DeadlineInformation);
                _latestDeadlineInformation = deadlineInformationViewModel;
                OnPropertyChanged(() => DeadlineInformation);
            }
        }

        public FileTransferState FileTransferState { get; set; }

        public string TranscriptionRtf { get; set; }

        public TimeSpan? EffortEstimate
        {
            get => _task.EffortEstimate;
            set => _task.EffortEstimate = value;
        }

        public bool AutoGeneratedEffortEstimate
        {
            get => _task.AutoGeneratedEffortEstimate;
            set => _task.AutoGeneratedEffortEstimate = value;
        }

        public Guid? SubmittedBy
        {
            get => _task.SubmittedBy;
            set => _task.SubmittedBy = value;
        }

        public string SubmittedByName => _task.SubmittedByName;

        public IDictionary<string, string> CustomAttributes
        {
            get { return _customAttributes; }
            set
            {
                _customAttributes = value;
                OnPropertyChanged(() => CustomAttributes);
            }
        }

        public int ReferenceId
        {
            get => _task.ReferenceId;
            set => _task.ReferenceId = value;
        }

        public Guid? LockedBy => _task.LockedBy;

        public string FormattedReferenceId { get; private set; }

        public IList<IWorkflowViewModel> Workflows { get; private set; }

        /// <summary>
        /// Throws on null. Returning to the starting workflow restores the original step and
        /// status. Moving to any other workflow selects that workflow's initial step, and a task
        /// that was Complete becomes Pending.
        /// </summary>
        public IWorkflowViewModel Workflow
        {
            get
            {
                return _workflow;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                _workflow = value;
                // The task receives a new Workflow carrying only the id, not the selected view
                // model's other data.
                _task.Workflow = new Workflow { Id = _workflow.Id };
                _task.WorkflowSetByUser = true;

                if (_task.Workflow.Id == _initialWorkflow)
                {
                    ReselectTaskInitialStep();
                    _task.Status = _initialStatus;
                }
                else
                {
                    // The status id is read before the step change, because selecting the initial
                    // step runs SetWorkflowStepState, which can replace the task's status.
                    var status = _task.Status.Id;
                    SelectWorkflowInitialStep();

                    if (status == WellKnownGuids.Complete)
                    {
                        _task.Status.Id = WellKnownGuids.Pending;
                    }
                }

                OnPropertyChanged(() => Workflow);
                OnWorkflowChanged();
            }
        }

        /// <summary>
        /// Throws on null. Setting a step writes its id to the task, then recalculates the step
        /// state from the task's current status.
        /// </summary>
        public IWorkflowStepViewModel WorkflowStep
        {
            get
            {
                return _workflowStep;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                _workflowStep = value;

                _task.WorkflowStep = _workflowStep.Id;
                OnPropertyChanged(() => WorkflowStep);

                SetWorkflowStepState();
            }
        }

        public IList<IPriorityViewModel> Priorities { get; private set; }

        /// <summary>
        /// The change events fire before _task.Priority is assigned, so handlers see the new value
        /// on this view model while the task still holds the old one.
        /// </summary>
        public IPriorityViewModel Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                _priority = value;
                OnPropertyChanged(() => Priority);
                OnPriorityChanged();

                _task.Priority = _priority.Priority;
            }
        }

        /// <summary>
        /// For a Draft task this returns null and ignores writes. Otherwise, setting a state
        /// replaces the task's Status with that state's Status object.
        /// </summary>
        public virtual IWorkflowStateViewModel WorkflowStepState
        {
            get
            {
                return
                    _task.Status.Id == PelriRo.DictationState.Draft
                        ? null
                        : _workflowStepState;
            }

            set
            {
                if (_task.Status.Id == PelriRo.DictationState.Draft)
                {
                    return;
                }

                _workflowStepState = value;
                _task.Status = _workflowStepState.Status;
                OnPropertyChanged(() => WorkflowStepState);
            }
        }

        public DateTime? RequiredBy
        {
            get
            {
                return _task.RequiredBy;
            }
            set
            {
                _task.RequiredBy = value;
            }
        }

        public DateTime? RequestedDeadline
        {
            // Reading and writing go through the task extension methods rather than a field on the
            // task.
            get => _task.GetRequestedDeadline();
            set => _task.SetRequestedDeadline(value);
        }

        public DateTime? StartBy
        {
            get
            {
                return _task.StartBy;
            }
            set
            {
                _task.StartBy = value;
            }
        }

        public DateTime? PriorityEscalate
        {
            get
            {
                return _task.PriorityEscalate;
            }
            set
            {
                _task.PriorityEscalate = value;
            }
        }

        public int SourceTimeZone
        {
            get
            {
                return _task.SourceTimeZone;
            }
            set
            {
                _task.SourceTimeZone = value;
            }
        }

        public API.Model.EscalateIndicator EscalateIndicator
        {
            get
            {
                return _task.EscalateIndicator;
            }
            set
            {
                _task.EscalateIndicator = value;
            }
        }

        public string AuthorJobTitle => _task.AuthorJobTitle;

        public string AuthorDepartmentName => _task.AuthorDepartmentName;

        public int Position 
        {
            get
            {
                return _task.Position;
            }
            set
            {
                _task.Position = value;
            }
        }

        public int Length 
        {
            get
            {
                return _task.Length;
            }
            set
            {
                _task.Length = value;
            }
        }

        public Guid Author => _task.Author;

        public string AuthorName => _task.AuthorName;
            
        public string Title
        {
            get
            {
                return _task.Title;
            }
            set
            {
                if (_task.Title != value)
                {
                    _task.Title = value;
                    _task.AutoGeneratedTitle = false;
                    OnPropertyChanged(() => Title);
                    OnTitleChanged();
                }
            }
        }

        public bool AutoGeneratedTitle
        {
            get => _task.AutoGeneratedTitle;
            set => _task.AutoGeneratedTitle = value;
        }

        public bool UseForCorrections
        {
            get => _task.UseForCorrections;
            set => _task.UseForCorrections = value;
        }

        public int TaskType => _task.TaskType;

        /// <summary>
        /// Held only on the view model and not written to the task.
        /// </summary>
        public bool IsNew { get; set; }

        public Guid? OfficeId
        {
            get
            {
                return _task.OfficeId;
            }
            set
            {
                _task.OfficeId = value;
            }
        }

        public bool Confidential
        {
            get
            {
                return _task.Confidential;
            }
            set
            {
                _task.Confidential = value;
            }
        }

        public Guid Status => _task.Status.Id;

        public bool OpenLocally
        {
            get
            {
                return _task.OpenLocally;
            }
            set
            {
                _task.OpenLocally = value;
            }
        }

        public bool? MergeActioned => _task.MergeActioned;

        public Task TaskModel => _task;

        /// <summary>
        /// Passes the task to the service without committing.
        /// </summary>
        public void Update()
        {
            _taskService.Update(_task);
        }

        /// <summary>
        /// Updates the task through the service, then commits it.
        /// </summary>
        public void SaveChanges()
        {
            _taskService.Update(_task);
            _taskService.Commit(_task);
        }

        /// <summary>
        /// Updates the task first, then commits the object returned by Delete for this task's id.
        /// </summary>
        public void SaveAndDelete()
        {
            _taskService.Update(_task);
            _taskService.Commit(_taskService.Delete(_task.Id));
        }

        /// <summary>
        /// Runs only once, while the tracker has no start time. Start and stop are set to the same
        /// clock reading, so the tracked span begins at zero.
        /// </summary>
        public void StartTimeCapture()
        {
            if (_timeTracker != null && _timeTracker.StartedUtc == null)
            {
                var utcDateTime = _dateTimeWrapper.Now;
                _timeTracker.SetStarted(utcDateTime);
                _timeTracker.SetStopped(utcDateTime);
            }
        }

        /// <summary>
        /// Adds effort to the task's time tracking log
        /// </summary>
        public void AddEffort(TimeSpan effort)
        {
            (_timeTracker as ITimeTracker)?.AddEffort(effort);
        }

        /// <summary>
        /// Stops the task time capture if the task time capture has been started 
        /// </summary>
        public void StopTimeCapture()
        {
            // Has no effect until time capture has started. Each later call moves the stop time
            // forward to the current reading.
            if (_timeTracker?.StartedUtc != null)
            {
                var utcDateTime = _dateTimeWrapper.Now;
                _timeTracker.SetStopped(utcDateTime);
            }
        }

        /// <summary>
        /// Single throws unless the starting workflow occurs exactly once in the options and the
        /// starting step occurs exactly once in it. After the Workflow setter has chosen a step,
        /// the step is set again from the raw step data.
        /// </summary>
        private void SetWorkflows(IList<Workflow> workflows)
        {
            Workflows = new List<IWorkflowViewModel>(workflows.Select(w => new WorkflowViewModel(w)));
            Workflow = Workflows.Single(w => w.Id == _initialWorkflow);

            var initialworkflowsteps = workflows.Single(w => w.Id == _initialWorkflow).WorkflowSteps;

            var initialStep = initialworkflowsteps.Single(ws => ws.StepId == _initialStep);

            WorkflowStep = new WorkflowStepViewModel(initialStep);
        }

        /// <summary>
        /// For a dictation task whose user lacks the ProfileVoiceFiles right, WorkType is cleared
        /// and WorkTypes is not built. Otherwise the list is sorted by name, limited to work types
        /// on the profiling form for dictations, and prefixed with an empty entry. The selection
        /// falls back to that empty entry when no work type matches. For example, an id matching
        /// none of the types B and A gives [empty, A, B] with empty selected.
        /// </summary>
        private void SetWorkTypes(IEnumerable<WorkType> workTypes, Guid workTypeId, TaskType type)
        {
            bool isVoiceFile = (type == TalraLio.NetCommon.TaskType.Dictation);
            if (isVoiceFile && !_userRightService.UserHasRight(PelriRo.UserRights.ProfileVoiceFiles))
            {
                WorkType = null;
                return;
            }

            WorkTypes = isVoiceFile
                ? new List<IWorkTypeViewModel>(workTypes
                    .Where(x => x.FormId == Forms.Profiling.Id)
                    .OrderBy(w => w.Name)
                    .Select(w => new WorkTypeViewModel(w)))
                : new List<IWorkTypeViewModel>(workTypes
                    .OrderBy(w => w.Name)
                    .Select(w => new WorkTypeViewModel(w)));


            WorkTypes.Insert(0, WorkTypeViewModel.CreateEmptyWorkType());
            WorkType = WorkTypes.FirstOrDefault(x => x.Id == workTypeId) ?? WorkTypes[0];
        }

        /// <summary>
        /// Single throws if the task's priority id is absent from the options or appears more than
        /// once.
        /// </summary>
        private void SetPriorities(IEnumerable<Priority> priorities, Guid priorityId)
        {
            Priorities = new List<IPriorityViewModel>(priorities.Select(p => new PriorityViewModel(p)));
            _priority = Priorities.Single(p => p.Id == priorityId);
        }

        /// <summary>
        /// Playback is always set. For example, a Draft task with a proof auxiliary file gets
        /// Playback, Recording and Proofing together.
        /// </summary>
        private void SetViewMode()
        {
            ViewMode = TaskViewMode.Playback;

            if (_task.Status.Id == PelriRo.DictationState.Draft)
            {
                ViewMode |= TaskViewMode.Recording;
            }

            if (Files.Any(f => f.AuxiliaryFile != null && f.AuxiliaryFile.Type == (int)AdditionalFileType.Proof))
            {
                ViewMode |= TaskViewMode.Proofing;
            }
        }

        private void FilesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            _task.Files = Files;
        }

        /// <summary>
        /// Rebuilds the task's comment list from the wrapped comments on every change, so its order
        /// follows the collection.
        /// </summary>
        private void OnCommentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _task.Comments = Comments.Select(x => x.TaskComment).ToList();
        }

        private void ReselectTaskInitialStep()
        {    
            // Uses the current workflow's GetStepOrInitial with the task's original step id.
            WorkflowStep = _workflow.GetStepOrInitial(_initialStep);
        }

        private void SelectWorkflowInitialStep()
        {
            WorkflowStep = Workflow.InitialStep;
            SetWorkflowStepState();
        }

        /// <summary>
        /// Leaves the state alone when the status is null, Draft or Send. Complete maps to the
        /// step's Complete state, and any other status is forced to InProgress. For example, a task
        /// in a custom status moved to a new step becomes InProgress. First throws if the step
        /// offers no matching state.
        /// </summary>
        private void SetWorkflowStepState()
        {
            if (_task.Status == null)
            {
                return;
            }

            if (_task.Status.Id == PelriRo.DictationState.Draft || _task.Status.Id == PelriRo.DictationState.Send)
            {
                return;
            }

            if (_task.Status.Id == PelriRo.DictationState.Complete)
            {
                WorkflowStepState = _workflowStep.AvailableStates.First(x => x.Id == PelriRo.DictationState.Complete);
                return;
            }

            WorkflowStepState = _workflowStep.AvailableStates.First(x => x.Id == PelriRo.DictationState.InProgress);
        }

        /// <summary>
        /// Each event starts with an empty handler, so the On methods can raise it without a null
        /// check.
        /// </summary>
        public event EventHandler PriorityChanged = (e, f) => { };

        public event EventHandler WorkflowChanged = (e, f) => { };
        public event EventHandler TitleChanged = (e, f) => { };
        public event EventHandler ProfilingSourceChanged = (e, f) => { };

        protected virtual void OnPriorityChanged()
        {
            PriorityChanged(this, EventArgs.Empty);
        }

        protected virtual void OnWorkflowChanged()
        {
            WorkflowChanged(this, EventArgs.Empty);
        }

        protected virtual void OnTitleChanged()
        {
            TitleChanged(this, EventArgs.Empty);
        }
    }
}
