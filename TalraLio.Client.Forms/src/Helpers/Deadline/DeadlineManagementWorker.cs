/*
 * Keeps a task form's deadline fields in step with the task, the user's rights and the selected
 * work type. It also turns status changes into deadline and delivery records. The constructor
 * pulls four fields from the registry. Prepare and SetTask then load the fields for a new or
 * existing task, and WorkTypeSelected shows or hides them. Validate checks the chosen status
 * against the current deadline and may prompt the user. It can leave a pending delivery time in
 * `_deliveryDate`, and Save turns that into an extra record. `_currentDeadline` is shared by every
 * step; rights changes and field events update it between calls, and Close detaches the event
 * handlers.
 */
using System;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.ViewModel;
using TalraLio.Client.Forms.Factory.Deadline;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Model;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Models;
using TalraLio.Client.Models.Deadline;
using TalraLio.NetCommon;
using static TalraLio.NetCommon.PelriRo;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Windows;
using TalraLio.Client.Forms.Validation;
using DialogResult = System.Windows.Forms.DialogResult;
using System.ComponentModel;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Forms.Helpers.Deadline
{
    public class DeadlineManagementWorker : IDeadlineManagementWorker
    {
        /// <summary>
        /// Relative URI built from the dialog type's full name; it is handed to the dialog service
        /// as the view to show for a missed deadline.
        /// </summary>
        private static readonly Uri DeadlineMissedDialogView = new Uri(typeof(DeadlineMissedReasonDialog).FullName, UriKind.Relative);
        private const string VoiceIconResource = "pack://application:,,,/TalraLio.Client.Forms;component/Resources/Voice-Icon-32x32.png";

        /// <summary>
        /// Set by Prepare. It picks which rights apply and whether SetTask loads stored deadline
        /// data. It also decides whether the priority field or the stored record seeds the current
        /// deadline.
        /// </summary>
        private bool _isNewTask;

        private readonly IDeadlineInformationViewModelFactory _deadlineInfoViewModelFactory;
        private readonly IDeadlineDialogFactory _deadlineDialogFactory;
        private readonly IApplicationWrapper _applicationWrapper;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        private readonly IPriorityDeadlineField _priorityDeadlineField;
        private readonly IDeadlineFieldsViewModel _deadlineFields;
        private readonly IRequestedDeadlineSelectionViewModel _requestedDeadlineField;
        private readonly ISectionHeaderFieldViewModel _deadlineSectionHeaderField;

        private readonly INotificationService _notificationService;
        private readonly IDialogService _dialogService;
        private readonly ILoggerService _loggerService;
        private readonly IUserRightService _rightsService;

        /// <summary>
        /// Null from Prepare until SetTask. Save, IsDeliveryCheckpoint and ValidateDeliveryChange
        /// dereference it directly, so SetTask must come before them.
        /// </summary>
        private ITaskViewModel _taskViewModel;
        /// <summary>
        /// Deadline currently chosen on the form. It is compared with UtcNow and converted with
        /// ToLocalTime for display, so it is held as UTC.
        /// </summary>
        private DateTime? _currentDeadline;
        /// <summary>
        /// Delivery time found during Validate, either on time or from the missed-deadline dialog.
        /// Save writes an extra delivery record only while this has a value, then clears it.
        /// </summary>
        private DateTime? _deliveryDate;

        /// <summary>
        /// Answer from the missed-deadline dialog. Null means no dialog was answered, so the
        /// delivery record falls back to the next state's first delivery action.
        /// </summary>
        private IMissedDeadlineInformation _missedDeadlineInfo;
        /// <summary>
        /// Makes sure the DeadlineUndone and Warn handlers are attached at most once for this
        /// instance, however often Prepare runs.
        /// </summary>
        private bool _isInitialised;

        /// <summary>
        /// Fails with ArgumentException naming formFieldRegistry as soon as any of the four fields
        /// is missing from the registry, before any service is taken. The logger and rights
        /// services come from the session rather than from parameters.
        /// </summary>
        public DeadlineManagementWorker(ISession session,
                                        IDeadlineInformationViewModelFactory deadlineInfoViewModelFactory,
                                        INotificationService notificationService,
                                        IDialogService dialogService,
                                        IDateTimeWrapper dateTimeWrapper,
                                        IFormFieldRegistry formFieldRegistry,
                                        IDeadlineDialogFactory deadlineDialogFactory,
                                        IApplicationWrapper applicationWrapper,
                                        IEventAggregator eventAggregator,
                                        IThreadOptionProvider threadOptionProvider)
        {
            _priorityDeadlineField = formFieldRegistry.Retrieve<IPriorityDeadlineField>();

            if (_priorityDeadlineField == null)
            {
                throw new ArgumentException(Resources.FieldNotRegistered_PriorityDeadline, "formFieldRegistry");
            }

            _deadlineFields = formFieldRegistry.Retrieve<IDeadlineFieldsViewModel>();

            if (_deadlineFields == null)
            {
                throw new ArgumentException(Resources.FieldNotRegistered_Deadline, "formFieldRegistry");
            }

            _requestedDeadlineField = formFieldRegistry.Retrieve<IRequestedDeadlineSelectionViewModel>();

            if (_requestedDeadlineField == null)
            {
                throw new ArgumentException(Resources.FieldNotRegistered_RequestedDeadline, "formFieldRegistry");
            }

            _deadlineSectionHeaderField = formFieldRegistry.Retrieve<ISectionHeaderFieldViewModel>();

            if (_deadlineSectionHeaderField == null)
            {
                throw new ArgumentException(Resources.FieldNotRegistered_DeadlineSectionHeader, "formFieldRegistry");
            }

            _deadlineSectionHeaderField.CurrentValue = Resources.DeadlineInfoHeader;

            _deadlineInfoViewModelFactory = deadlineInfoViewModelFactory;
            _dateTimeWrapper = dateTimeWrapper;
            _deadlineDialogFactory = deadlineDialogFactory;
            _applicationWrapper = applicationWrapper;
            _notificationService = notificationService;
            _dialogService = dialogService;
            _loggerService = session.GetService<ILoggerService>();
            _rightsService = session.GetService<IUserRightService>();

            // Prepare removes this handler before adding it again, so the subscription made here
            // does not end up attached twice.
            _rightsService.RightsModified += RightsServiceOnRightsModified;
        }

        /// <summary>
        /// Resets the worker for a new form. Prepare should run before SetTask, because it clears
        /// the task and attaches the field handlers that SetTask and later edits rely on.
        /// </summary>
        public void Prepare(bool isNewTask)
        {
            _isNewTask = isNewTask;
            // Cleared so that UpdateEnabledFields below compares against no task;
            // UndoDeadlineChanges therefore does nothing until SetTask runs.
            _taskViewModel = null;

            // Close detaches the rights handler, so it is attached again here, once only.
            _rightsService.RightsModified -= RightsServiceOnRightsModified;
            _rightsService.RightsModified += RightsServiceOnRightsModified;

            // Close detaches these by assigning null to each event rather than by removing single
            // handlers.
            _priorityDeadlineField.DeadlineUpdated += OnDeadlineUpdated;
            _requestedDeadlineField.DateUpdated += OnRequestedDeadlineChanged;

            UpdateEnabledFields();

            // Only existing tasks get the undo and warn handlers; Close likewise clears them only
            // when the task is not new.
            if (!isNewTask && !_isInitialised)
            {
                _deadlineFields.DeadlineUndone += UndoDeadlineChanges;
                _deadlineFields.Warn += OnWarn;
                _isInitialised = true;
            }
        }

        public void Disable()
        {
            DisableDeadlineManagement();
        }

        /// <summary>
        /// Null throws. For an existing task the fields are loaded from the stored record. Pending
        /// delivery state is then cleared so nothing from an earlier task reaches Validate or Save.
        /// </summary>
        public void SetTask(ITaskViewModel taskViewModel)
        {
            if (taskViewModel == null)
            {
                throw new ArgumentNullException("taskViewModel");
            }

            _taskViewModel = taskViewModel;

            if (!_isNewTask)
            {
                OpenTask(taskViewModel);
            }

            _deliveryDate = null;
            _missedDeadlineInfo = null;
        }

        /// <summary>
        /// Starts the deadline operation at Retained when a stored deadline exists, otherwise None.
        /// It then shows or hides the fields according to whether the task has any deadline record
        /// at all.
        /// </summary>
        private void OpenTask(ITaskViewModel taskViewModel)
        {
            if (taskViewModel.DeadlineInformation?.Deadline != null)
            {
                _deadlineFields.DeadlineOperation = DeadlineOperation.Retained;
            }
            else
            {
                _deadlineFields.DeadlineOperation = DeadlineOperation.None;
            }

            var deadline = taskViewModel.DeadlineInformation?.Deadline;
            // Set before EnableDeadlineManagement, which reloads the record and sends the same
            // stored deadline through OnDeadlineUpdated.
            _currentDeadline = deadline;

            if (taskViewModel.DeadlineInformation != null)
            {
                EnableDeadlineManagement();

                // Only allow deadline removal when there is no current active deadline or the deadline is not required by triggered deadline rules.
                _priorityDeadlineField.AllowDeadlineRemoval(!this._deadlineFields.RequiresDeadline || !deadline.HasValue);
            }
            else
            {
                DisableDeadlineManagement();
            }

            // The loaded value is accepted at once, so it serves as the baseline rather than as a
            // user edit.
            _requestedDeadlineField.CurrentValue = _taskViewModel.RequestedDeadline;
            _requestedDeadlineField.AcceptPendingChanges();
        }

        /// <summary>
        /// Null throws. The option's DeadlineManagement flag alone decides whether the deadline
        /// section is shown and loaded or hidden.
        /// </summary>
        public void WorkTypeSelected(WorkTypeFormFieldOption worktypeOption)
        {
            if (worktypeOption == null)
            {
                throw new ArgumentNullException("worktypeOption");
            }

            if (worktypeOption.DeadlineManagement)
            {
                EnableDeadlineManagement();
            }
            else
            {
                DisableDeadlineManagement();
            }
        }

        /// <summary>
        /// Checks are done in order and the first failure returns false: the field rules, then the
        /// missing-deadline prompt, then on-time delivery, then a recheck of an earlier delivery
        /// when the deadline was added or modified. Without a task or a status only the field rules
        /// apply.
        /// </summary>
        public bool Validate(Status selectedStatus)
        {
            // Cleared first so that a delivery time from an earlier Validate cannot reach Save.
            _deliveryDate = null;

            if (_deadlineFields.CurrentState != null)
            {
                if (!_deadlineFields.Validate())
                {
                    return false;
                }
            }

            if (_taskViewModel != null && selectedStatus != null)
            {
                if (!DeadlineInfoProvided() && !ShowNoDeadlineInformationDialog())
                {
                    return false;
                }

                // Whether the last record already holds a delivery date tells IsDeliveryCheckpoint
                // if the task was delivered before.
                var previousDelivery = _taskViewModel.DeadlineInformation?.DeliveryDate;

                if (!ValidateOnTimeDelivery(selectedStatus, previousDelivery))
                {
                    return false;
                }

                // Removed, Retained and None skip the recheck; only a new or moved deadline can
                // change whether an earlier delivery was on time.
                if (_deadlineFields.DeadlineOperation == DeadlineOperation.Modified || _deadlineFields.DeadlineOperation == DeadlineOperation.Added)
                {
                    if (previousDelivery != null && !ValidateDeliveryChange(previousDelivery.Value, selectedStatus, _taskViewModel.WorkflowStep.DeliveryStep))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing to deadline records while the section is hidden. Otherwise it writes a new
        /// record when the fields have a pending change or no record exists. A delivery record is
        /// then chained onto it, so a previous ChangeIndex of 3 gives 4 and then 5.
        /// </summary>
        public void Save()
        {
            if (_deadlineFields.Visible)
            {
                var previousRecord = _taskViewModel.DeadlineInformation;

                if (_deadlineFields.HasPendingChange || previousRecord == null)
                {
                    // previousRecord is reassigned, so the delivery record below takes its index
                    // from the record just written.
                    previousRecord = GetDeadlineInformation(previousRecord);
                    _taskViewModel.AddDeadlineInformationRecord(previousRecord);

                    _deadlineFields.AcceptPendingChanges();
                }

                if (_deliveryDate.HasValue)
                {
                    // Deferred addition of missed deadline record, now that other fields have validated.

                    var deliveryInformation = GetDeliveryInformation(previousRecord);

                    if (deliveryInformation != null)
                    {
                        _taskViewModel.AddDeadlineInformationRecord(deliveryInformation);
                    }

                    _deliveryDate = null;
                    _missedDeadlineInfo = null;
                }
            }

            // The requested deadline is written back only when the user could see and edit it.
            if (_requestedDeadlineField.Visible && _requestedDeadlineField.IsEnabled)
            {
                _taskViewModel.RequestedDeadline = _requestedDeadlineField.CurrentValue;
            }
        }

        /// <summary>
        /// Detaches the rights handler and clears the field events; the undo and warn events are
        /// cleared only for existing tasks, matching Prepare.
        /// </summary>
        public void Close()
        {
            _rightsService.RightsModified -= RightsServiceOnRightsModified;

            if (_priorityDeadlineField != null)
            {
                _priorityDeadlineField.DeadlineUpdated = null;
            }

            if (_requestedDeadlineField != null)
            {
                _requestedDeadlineField.DateUpdated = null;
            }

            if (!_isNewTask && _deadlineFields != null)
            {
                _deadlineFields.DeadlineUndone = null;
                _deadlineFields.Warn = null;
            }
        }

        /// <summary>
        /// True if this Validate found a delivery time still waiting for Save, or if the stored
        /// record already has a delivery date.
        /// </summary>
        public bool TaskDelivered => _deliveryDate.HasValue || _taskViewModel?.DeadlineInformation?.DeliveryDate != null;

        /// <summary>
        /// The action comes from the next state's first delivery action when no dialog was answered
        /// or the dialog reports delivery. Otherwise it comes from the chosen missed reason. With
        /// no action the result is null and Save adds nothing.
        /// </summary>
        private IDeadlineInformationViewModel GetDeliveryInformation(IDeadlineInformationViewModel previousRecord)
        {
            IDeadlineInformationViewModel deliveryInformation = null;

            var targetDeliveryAction = _missedDeadlineInfo == null || _missedDeadlineInfo.IsDelivered
                ? _deadlineFields.NextState.DeliveryActions.FirstOrDefault()
                : _missedDeadlineInfo.SelectedReason.Action;

            if (targetDeliveryAction != null)
            {
                TimeSpan? deliveryOverride = null;

                if (_missedDeadlineInfo?.OverrideValue != null)
                {
                    // Override is the gap between the chosen and the completed time; for example
                    // completed 14:00 and override 13:30 give minus 30 minutes.
                    deliveryOverride = _missedDeadlineInfo.OverrideValue.Value.Subtract(_missedDeadlineInfo.Completed);
                }

                deliveryInformation = CreateDeadlineInformation(
                    targetDeliveryAction.TargetState,
                    targetDeliveryAction,
                    _missedDeadlineInfo?.SelectedReason,
                    _missedDeadlineInfo?.Comment,
                    _deliveryDate,
                    deliveryOverride,
                    previousRecord);
            }

            return deliveryInformation;
        }

        /// <summary>
        /// Builds the record from the fields' next state and selections. It carries the delivery
        /// date and override over from the previous record so they are not lost.
        /// </summary>
        private IDeadlineInformationViewModel GetDeadlineInformation(IDeadlineInformationViewModel previousRecord)
        {
            var deadlineState = _deadlineFields.NextState;
            var selectedAction = _deadlineFields.SelectedAction;
            var selectedReason = _deadlineFields.SelectedReason;
            var comment = _deadlineFields.Comment;
            var deliveryDate = previousRecord?.DeliveryDate;
            var deliveryOverride = previousRecord?.Override;

            return CreateDeadlineInformation(deadlineState, selectedAction, selectedReason, comment, deliveryDate, deliveryOverride, previousRecord);
        }

        /// <summary>
        /// Deadline always comes from `_currentDeadline`, whatever the caller passes. ChangeIndex
        /// is one more than the previous record's, or 1 when there is none.
        /// </summary>
        private IDeadlineInformationViewModel CreateDeadlineInformation(
            IDeadlineStateViewModel deadlineState,
            IDeadlineActionViewModel action,
            IDeadlineReasonViewModel reason,
            string comment,
            DateTime? deliveryDate,
            TimeSpan? deliveryOverride,
            IDeadlineInformationViewModel previousRecord)
        {
            var information = _deadlineInfoViewModelFactory.Create(deadlineState);
            information.Deadline = _currentDeadline;
            information.DeliveryDate = deliveryDate;
            information.DeadlineAction = action;
            information.DeadlineReason = reason;
            information.Comment = comment;
            information.Override = deliveryOverride;

            information.ChangeIndex = (previousRecord?.ChangeIndex ?? 0) + 1;

            return information;
        }

        /// <summary>
        /// With no current deadline every delivery counts as met. Both times go through
        /// TrimSeconds, and only a strictly later delivery fails, so equal values count as met.
        /// </summary>
        private bool WasDeadlineMet(DateTime deliveryDate)
        {
            if (_currentDeadline.HasValue)
            {
                // Round any seconds so that only minutes are used in comparison.
                if (deliveryDate.TrimSeconds() > _currentDeadline.Value.TrimSeconds())
                {
                    // Deadline exceeded off deadline.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A task without a record, such as a new one, falls back to a factory record with a null
        /// state. If that is also null, a failure notice is raised, only as a warning for new
        /// tasks.
        /// </summary>
        private void LoadDeadlineInformation()
        {
            var deadlineInformation = _taskViewModel?.DeadlineInformation ?? _deadlineInfoViewModelFactory.Create(null);

            if (deadlineInformation != null)
            {
                var initialState = deadlineInformation.DeadlineState;

                _deadlineFields.Initialise(initialState);

                // New task: default to current deadline as this is used when creating a Task using a priority not tied to a deadline.
                var deadline = _isNewTask ? _priorityDeadlineField.CurrentDeadline : deadlineInformation.Deadline;
                // Goes through OnDeadlineUpdated so that `_currentDeadline` and DeadlineOperation
                // are set. It only takes effect because EnableDeadlineManagement shows the fields
                // before calling here.
                OnDeadlineUpdated(deadline);
            }
            else
            {
                OnDeadlineManagementFailed(_isNewTask);
            }
        }

        private void RightsServiceOnRightsModified(object sender)
        {
            UpdateEnabledFields();
        }

        /// <summary>
        /// Recomputes what the user may change from the current rights. It is run by Prepare and
        /// again whenever the rights service reports a change.
        /// </summary>
        private void UpdateEnabledFields()
        {
            // New tasks need the set right; existing tasks need the edit right.
            _requestedDeadlineField.IsEnabled = _isNewTask
                ? _rightsService.UserHasRight(UserRights.SetRequestedDeadline)
                : _rightsService.UserHasRight(UserRights.EditRequestedDeadline);

            // Ad hoc deadline selection is only available when explicitly enabled.
            var adHocDeadlineSelection = _isNewTask || _rightsService.UserHasRight(UserRights.EditPriorityDeadline);

            // Restricted actions are allowed with ad hoc selection or with their own right.
            var invokeRestrictedDeadlineActions = adHocDeadlineSelection || _rightsService.UserHasRight((UserRights.InvokeRestrictedDeadlineActions));

            if (!adHocDeadlineSelection)
            {
                // Undo any changes made in adhoc deadline selection field as user should not be able to make changes.
                if (_priorityDeadlineField.EnableDeadlineSelection)
                {
                    var currentDeadline = _priorityDeadlineField.CurrentDeadline;

                    // Revert to original deadline if it has changed.
                    if (currentDeadline != _taskViewModel?.RequiredBy)
                    {
                        UndoDeadlineChanges();
                    }
                }

                // No actions were requested, therefore clear when disabled.
                if (_deadlineFields.IsEnabled)
                {
                    // Clear runs while the fields are still enabled; IsEnabled is only recomputed
                    // below.
                    _deadlineFields.Clear();
                }
            }

            // Enable if User has right to select deadline as well as being able to Modify the selection at the moment.
            _priorityDeadlineField.EnableDeadlineSelection = adHocDeadlineSelection && _deadlineFields.CanModifyDeadline;

            // Enable if has Right or when previously enabled to prevent changing the deadline.
            _deadlineFields.IsEnabled = invokeRestrictedDeadlineActions || DeadlineFieldsIsEnabled();
        }

        /// <summary>
        /// Puts the priority field back on the task's priority and stored deadline, and resets
        /// `_currentDeadline` to match. Also raised from the deadline fields through
        /// DeadlineUndone.
        /// </summary>
        private void UndoDeadlineChanges()
        {
            if (_taskViewModel != null)
            {
                _priorityDeadlineField.SelectDeadline(_taskViewModel.Priority.Id, _taskViewModel.DeadlineInformation?.Deadline);
                _currentDeadline = _taskViewModel.DeadlineInformation?.Deadline;
            }
        }

        /// <summary>
        /// No stored deadline and a current one gives Added, and the reverse gives Removed. Both
        /// present and differing after TrimSeconds gives Modified, otherwise Retained. Neither
        /// present gives None.
        /// </summary>
        private DeadlineOperation GetDeadlineOperation(DateTime? currentDeadline)
        {
            var previousDeadline = _taskViewModel?.DeadlineInformation?.Deadline;

            if (previousDeadline.HasValue != currentDeadline.HasValue)
            {
                if (currentDeadline.HasValue == false)
                {
                    return DeadlineOperation.Removed;
                }

                return DeadlineOperation.Added;
            }

            if (previousDeadline != null && currentDeadline != null)
            {
                // Round any seconds so that only minutes are used in comparison, as this date could be modified within the datepicker.
                if (previousDeadline.Value.TrimSeconds() != currentDeadline.Value.TrimSeconds())
                {
                    return DeadlineOperation.Modified;
                }

                return DeadlineOperation.Retained;
            }

            return DeadlineOperation.None;
        }

        /// <summary>
        /// Show and Hide set Visible on each field passed, in the given order.
        /// </summary>
        private void Show(params IFormField[] fields)
        {
            foreach (var field in fields)
            {
                field.Visible = true;
            }
        }

        private void Hide(params IFormField[] fields)
        {
            foreach (var field in fields)
            {
                field.Visible = false;
            }
        }

        private void EnableDeadlineManagement()
        {
            // The fields are shown before loading, because OnDeadlineUpdated ignores updates while
            // they are hidden.
            Show(_requestedDeadlineField, _deadlineFields, _deadlineSectionHeaderField);

            // Any exception while loading disables both fields and is logged. The method then
            // carries on to configure the priority field.
            try
            {
                LoadDeadlineInformation();
            }
            catch (Exception ex)
            {
                _requestedDeadlineField.IsEnabled = false;
                _deadlineFields.IsEnabled = false;
                _loggerService.Error(ex, "Failed to retreive deadline RuleSets, please check they have been added.");
            }

            _priorityDeadlineField.IsDeadline = true;
            var adhocDeadlineSelection = _isNewTask || _rightsService.UserHasRight(UserRights.EditPriorityDeadline);
            _priorityDeadlineField.EnableDeadlineSelection = _deadlineFields.CanModifyDeadline && adhocDeadlineSelection;

            _deadlineFields.IsEnabled = DeadlineFieldsIsEnabled();
        }

        /// <summary>
        /// False when no state is loaded. Otherwise true if the state offers any action, or for any
        /// new task.
        /// </summary>
        private bool DeadlineFieldsIsEnabled()
        {
            if (_deadlineFields.CurrentState == null)
            {
                return false;
            }

            return ((_deadlineFields.CurrentState.Actions != null && _deadlineFields.CurrentState.Actions.Any()) || _isNewTask);

        }

        private void DisableDeadlineManagement()
        {
            Hide(_requestedDeadlineField, _deadlineFields, _deadlineSectionHeaderField);

            _priorityDeadlineField.IsDeadline = false;

            // Allow field remove option as Deadline fields are always cleared when hidden, including clearing the selected deadline.
            _priorityDeadlineField.AllowDeadlineRemoval(true);
        }

        /// <summary>
        /// True when the status is neither InProgress nor Pending on a delivery step. It is also
        /// true when the task was not delivered and the status is Complete. For example, Complete
        /// on a non-delivery step is a checkpoint only if no delivery date exists yet.
        /// </summary>
        private bool IsDeliveryCheckpoint(Status selectedStatus, bool delivered)
        {
            var isDeliveryWorkflowStep = _taskViewModel.WorkflowStep.DeliveryStep;

            return (selectedStatus.Id != DictationState.InProgress && selectedStatus.Id != DictationState.Pending && isDeliveryWorkflowStep) ||
                   (!delivered && selectedStatus.Id == DictationState.Complete);
        }

        /// <summary>
        /// Uses the current UTC time as the completion time. A late completion defers to the
        /// missed-deadline dialog; an on-time one is stored for Save. Away from a checkpoint
        /// nothing changes.
        /// </summary>
        private bool ValidateOnTimeDelivery(Status selectedStatus, DateTime? deliveryDate)
        {
            // Only validate the onTime delivery when the delivery checkpoint has been reached.
            if (IsDeliveryCheckpoint(selectedStatus, deliveryDate.HasValue))
            {
                var completedDate = _dateTimeWrapper.UtcNow;

                if (!WasDeadlineMet(completedDate))
                {
                    return ShowMissedDeliveryDialog(completedDate, _deadlineFields.CategorisedMissedReasons);
                }

                _deliveryDate = completedDate;
            }

            return true;
        }

        /// <summary>
        /// Rechecks a stored delivery against the new deadline, but only when the state has options
        /// and the status has gone back to Pending or InProgress or the step is not a delivery
        /// step. For example, a 12:00 delivery becomes late when the deadline moves from 13:00 to
        /// 11:00.
        /// </summary>
        private bool ValidateDeliveryChange(DateTime deliveryDate, Status selectedStatus, bool isDeliveryStep)
        {
            var options = _taskViewModel.DeadlineInformation?.DeadlineState?.Options;

            if (options != null)
            {
                // Checkpoint has just been reached or reverted, re-validate delivery.
                var checkpoint = selectedStatus.Id == DictationState.Pending || selectedStatus.Id == DictationState.InProgress;
                var reversed = !isDeliveryStep || checkpoint;

                if (reversed)
                {
                    if (!WasDeadlineMet(deliveryDate))
                    {
                        // A late delivery on a state marked OverriddenByManager passes without a
                        // prompt.
                        if ((options & DeadlineStateOptions.OverriddenByManager) == 0)
                        {
                            // Force re-selection of missed deadline
                            return ShowMissedDeliveryDialog(deliveryDate, _deadlineFields.CategorisedMissedReasons);
                        }
                    }
                    else if ((options & DeadlineStateOptions.Recordable) != 0)
                    {
                        // Deadline was met still metadata needs recording.

                        _deliveryDate = deliveryDate;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Without a current deadline it returns false, which stops Validate. The deadline and
        /// completion times are converted to local time for display. OnMissedDialogClosed receives
        /// the answer, and the dialog service's response becomes Validate's result.
        /// </summary>
        private bool ShowMissedDeliveryDialog(DateTime deliveryDate, ICollectionView reasons)
        {
            if (_currentDeadline != null)
            {
                var parameters = new DialogServiceProperties
                {
                    Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                    AllowResize = false,
                    ShowInTaskbar = false,
                    Style = System.Windows.WindowStyle.SingleBorderWindow,
                    Position = DialogServicePositioning.CenterOwner,
                    Icon = VoiceIconResource,
                    IsModal = true,
                    Owner = _applicationWrapper.ActiveWindow,
                };

                var dialogViewModel = _deadlineDialogFactory.CreateMissedDialog(new DatePickerViewModel(_dateTimeWrapper));
                dialogViewModel.Deadline = _dateTimeWrapper.ToLocalTime(_currentDeadline.Value);
                dialogViewModel.Completed = _dateTimeWrapper.ToLocalTime(deliveryDate);
                dialogViewModel.Reasons = reasons;
                // The dialog offers a delivery date override only to users with the override
                // right.
                dialogViewModel.CanOverrideDeliveryDate = _rightsService.UserHasRight(UserRights.OverrideMissedDeadlines);

                dialogViewModel.Callback = OnMissedDialogClosed;

                var parameter = new NavigationParameters();

                parameter.Add("DataContext", dialogViewModel);

                return _dialogService.ShowResponseDialog(DeadlineMissedDialogView, parameters, parameter);
            }

            return false;
        }

        /// <summary>
        /// Only `_currentDeadline` is checked; a task with no deadline chosen triggers the proceed
        /// prompt.
        /// </summary>
        private bool DeadlineInfoProvided()
        {
            return _currentDeadline != null;
        }

        /// <summary>
        /// The result is read straight after RaiseYesNoCancel, so Yes counts only if the callback
        /// ran before that call returned. Otherwise result stays null and the method returns false.
        /// </summary>
        private bool ShowNoDeadlineInformationDialog()
        {
            DialogResult? result = null;

            var notification = new YesNoCancelNotification
            {
                YesLabel = Common.Infrastructure.Properties.Resources.NotificationProceedText,
                NoLabel = Common.Infrastructure.Properties.Resources.NotificationCancelText,
                ShowCancel = false
            };

            notification.Title = Forms.Properties.Resources.AppTitle;
            notification.Caption = Forms.Properties.Resources.DeadlineManagement_NoDeadline_Caption;
            notification.Content = Forms.Properties.Resources.DeadlineManagement_NoDeadline_Content;
            notification.MessageType = MessageType.Alert;
            notification.Callback = not => result = not.Result;

            _notificationService.RaiseYesNoCancel(notification);

            return result == DialogResult.Yes;
        }

        /// <summary>
        /// The dialog worked in local time, so the chosen override, or else the completion time, is
        /// converted back to UTC for the delivery record.
        /// </summary>
        private void OnMissedDialogClosed(IMissedDeadlineInformation info)
        {
            _missedDeadlineInfo = info;
            _deliveryDate = _dateTimeWrapper.ToUniversalTime(info.OverrideValue ?? info.Completed);
        }

        /// <summary>
        /// warnOnly picks the unavailable texts as an alert; otherwise the failed texts are shown
        /// as an error.
        /// </summary>
        private void OnDeadlineManagementFailed(bool warnOnly)
        {
            _notificationService.RaiseNotification(new DetailedNotification
            {
                Title = warnOnly ? Resources.DeadlineManagementUnavailableTitle : Resources.DeadlineManagementFailedTitle,
                Caption = warnOnly ? Resources.DeadlineManagementUnavailableCaption : Resources.DeadlineManagementFailedCaption,
                MoreInformationText = warnOnly ? Resources.DeadlineManagementUnavailableMoreInfo : Resources.DeadlineManagementFailedMoreInfo,
                MessageType = warnOnly ? MessageType.Alert : MessageType.Error
            });
        }

        /// <summary>
        /// Ignored while the fields are hidden. For an existing task between Prepare and SetTask,
        /// the deadline is stored but the operation is not recomputed.
        /// </summary>
        private void OnDeadlineUpdated(DateTime? deadline)
        {
            if (_deadlineFields.Visible)
            {
                _currentDeadline = deadline;

                if ((_isNewTask || _taskViewModel != null))
                {
                    _deadlineFields.DeadlineOperation = GetDeadlineOperation(_currentDeadline);
                }
            }
        }

        /// <summary>
        /// A requested date becomes the priority deadline when selection is enabled and the
        /// deadline either still matches or is unset. DateTime.ToUniversalTime treats an
        /// Unspecified kind as local. Clearing the date removes the deadline only while it matches.
        /// </summary>
        private void OnRequestedDeadlineChanged(DateTime? date)
        {
            if (date != null && _priorityDeadlineField.EnableDeadlineSelection && (_priorityDeadlineField.DeadlineMatched || _priorityDeadlineField.CurrentDeadline == null))
            {
                _priorityDeadlineField.SetDeadline(date.Value.ToUniversalTime());
            }
            else if (date == null && _priorityDeadlineField.DeadlineMatched)
            {
                _priorityDeadlineField.RemoveDeadline();
            }
        }

        /// <summary>
        /// For a plain notification the callback runs when it closes. For a confirmation it runs
        /// only if the user confirms.
        /// </summary>
        private void OnWarn(string caption, string message, bool isNotification, Action callback)
        {
            if (isNotification)
            {
                _notificationService.RaiseNotification(new DetailedNotification
                {
                    Title = Forms.Properties.Resources.AppTitle,
                    Caption = caption,
                    Content = message,
                    MessageType = MessageType.Alert,
                    Callback = x => callback?.Invoke()
                });
            }
            else
            {
                _notificationService.RaiseConfirmation(new DetailedConfirmation
                {
                    Title = Forms.Properties.Resources.AppTitle,
                    Caption = caption,
                    Content = message,
                    MessageType = MessageType.Alert,
                    Callback = x =>
                    {
                        if (x.Confirmed)
                        {
                            callback?.Invoke();
                        }
                    }
                });
            }
        }
    }
}
