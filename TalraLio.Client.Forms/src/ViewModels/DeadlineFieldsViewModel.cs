/*
 * Drives a deadline editing panel. It holds the deadline's current state, the chosen operation,
 * action, reason and comment, and it fills grouped action and reason lists from
 * IStateOptionsProvider for the current operation and state. Initialise sets the state, which
 * clears the selections and repopulates the lists through the dispatcher wrapper. Changing
 * DeadlineOperation does the same and, for Added, preselects the first action. Choosing a reason
 * also chooses its action, and any selection marks the field dirty. Validate checks what each
 * operation requires, and Undo reinitialises from the current state, sometimes only after a
 * confirmation routed through Warn.
 */
using TalraLio.Client.API.Extensions;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Forms.Helpers.Deadline;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Model;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Models.Deadline;
using HiddenReasonOptions = TalraLio.Client.API.Model.Deadline.DeadlineActionOptions;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace TalraLio.Client.Forms.ViewModels
{
    public class DeadlineFieldsViewModel : FormFieldBase, IDeadlineFieldsViewModel
    {
        private readonly IApplicationDispatcherWrapper _dispatcherWrapper;
        private readonly IStateOptionsProvider _stateOptionsProvider;
        private IDeadlineStateViewModel _currentState;
        private IDeadlineActionViewModel _selectedAction;
        private IDeadlineReasonViewModel _selectedReason;
        private string _comment = string.Empty;
        private ObservableCollection<IDeadlineActionViewModel> _availableActions;
        private readonly ObservableCollection<IDeadlineReasonViewModel> _availableReasons;
        private ICollectionView _categorisedAvailableReasons;
        private DelegateCommand _undoCommand;
        private bool _validationRequested;
        private DeadlineOperation _deadlineOperation;
        public Action SizeChanged { get; set; } = () => { };
        public Action DeadlineUndone { get; set; } = () => { };
        /// <summary>
        /// Undo calls this with a caption, content text, a false flag and the undo continuation.
        /// The default does nothing, so when there is a pending change and a comment, the undo only
        /// runs if the assigned handler invokes the last argument.
        /// </summary>
        public Action<string, string, bool,  Action> Warn { get; set; } = (c, d, e, f) => { };

        public DeadlineFieldsViewModel(
            IApplicationDispatcherWrapper dispatcherWrapper,
            IStateOptionsProvider stateOptionsProvider)
        {
            _dispatcherWrapper = dispatcherWrapper;
            _stateOptionsProvider = stateOptionsProvider;
            AvailableActions = new ObservableCollection<IDeadlineActionViewModel>();
            _availableReasons = new ObservableCollection<IDeadlineReasonViewModel>();
            // The view wraps _availableReasons, which is readonly and is only ever cleared and
            // refilled, so the grouping set here stays in force. Reasons are grouped by their
            // action's display text.
            CategorisedAvailableReasons = CollectionViewSource.GetDefaultView(_availableReasons);
            CategorisedAvailableReasons.GroupDescriptions.Add(new PropertyGroupDescription("Action.DisplayText"));
            Type = ControlType.DeadlineList;
        }

        /// <summary>
        /// The command is created on first access, which is why the RaiseCanExecuteChanged calls
        /// elsewhere use ?. on it.
        /// </summary>
        public ICommand UndoCommand => _undoCommand ?? (_undoCommand = new DelegateCommand(Undo, CanUndo));

        public DeadlineOperation DeadlineOperation
        {
            get { return _deadlineOperation; }
            set
            {
                // DeadlineOperationChanged runs only when the value really changes, but the
                // notification below is raised even when the same value is assigned.
                if (_deadlineOperation != value)
                {
                    _deadlineOperation = value;
                    DeadlineOperationChanged(value);
                }
                OnPropertyChanged(() => DeadlineOperation);
            }
        }

        public IDeadlineStateViewModel CurrentState
        {
            get { return _currentState; }
            private set
            {
                _currentState = value;
                // Every assignment, even of the same state, clears the selections and rebuilds
                // both lists for the current DeadlineOperation.
                Clear();
                OnPropertyChanged(() => CurrentState);
                OnPropertyChanged(() => NextState);
                LayoutChanged();
            }
        }

        /// <summary>
        /// The state the deadline would move to: the selected action's target state if an action is
        /// chosen, otherwise the current state.
        /// </summary>
        public IDeadlineStateViewModel NextState => SelectedAction != null ? SelectedAction.TargetState : CurrentState;

        public IDeadlineActionViewModel SelectedAction
        {
            get { return _selectedAction; }
            set
            {
                if (_selectedAction != value)
                {
                    _selectedAction = value;
                    OnPropertyChanged(() => SelectedAction);
                    OnPropertyChanged(() => NextState);
                    LayoutChanged();
                    DetectChanges();
                }
            }
        }

        public ICollectionView CategorisedAvailableReasons
        {
            get { return _categorisedAvailableReasons; }
            set
            {
                _categorisedAvailableReasons = value;
                OnPropertyChanged(() => CategorisedAvailableReasons);
            }
        }

        public ICollectionView CategorisedMissedReasons
        {
            get
            {
                // The view is rebuilt on every read from the provider's missed reasons for
                // NextState, grouped the same way as the available reasons.
                var results = _stateOptionsProvider.GetMissedReasons(NextState);
                var collectionView = CollectionViewSource.GetDefaultView(results);
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Action.DisplayText"));
                return collectionView;
            }
        }

        public IDeadlineReasonViewModel SelectedReason
        {
            get { return _selectedReason; }
            set
            {
                if (_selectedReason != value)
                {
                    _selectedReason = value;
                    // Picking a reason also picks its action, and a null reason clears the action;
                    // the SelectedAction setter then updates NextState and the layout.
                    SelectedAction = value?.Action;
                    OnPropertyChanged(() => SelectedReason);
                    DetectChanges();
                }
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                OnPropertyChanged(() => Comment);
            }
        }

        public ObservableCollection<IDeadlineActionViewModel> AvailableActions
        {
            get { return _availableActions; }
            private set
            {
                _availableActions = value;
                OnPropertyChanged(() => AvailableActions);
                LayoutChanged();
            }
        }

        public bool ValidationRequested
        {
            get { return _validationRequested; }
            set
            {
                _validationRequested = value;
                OnPropertyChanged(() => ValidationRequested);
            }
        }

        public void Initialise(IDeadlineStateViewModel deadlineState)
        {
            // A null state is rejected before anything is cleared.
            if (deadlineState == null) throw new ArgumentNullException(nameof(deadlineState));

            CurrentState = deadlineState;
            ValidationRequested = false;
            // The flags are reset after CurrentState is set, because clearing and repopulating can
            // pass through the selection setters and DetectChanges.
            HasPendingChange = false;
            IsDirty = false;
            _undoCommand?.RaiseCanExecuteChanged();
            LayoutChanged();
        }

        public bool Validate()
        {
            // This is set before any check, so the view can show errors even when validation fails
            // early.
            ValidationRequested = true;

            if (CurrentState == null)
                return false;

            // Added needs an action and Modified needs a reason, while other operations need
            // neither. Re-raising SelectedReason or Comment lets bindings show the failure again.
            switch (DeadlineOperation)
            {
                case DeadlineOperation.Added:
                    if (SelectedAction == null)
                        return false;
                    break;
                case DeadlineOperation.Modified:
                    if (SelectedReason == null)
                    {
                        OnPropertyChanged(() => SelectedReason);
                        return false;
                    }
                    break;
            }

            // For example, a Modified deadline whose reason has RequiresComment true fails here if
            // Comment is null or empty, but a whitespace-only comment passes.
            if (SelectedReason != null && SelectedReason.RequiresComment && string.IsNullOrEmpty(Comment))
            {
                OnPropertyChanged(() => Comment);
                return false;
            }

            return true;
        }

        private void OnSizeChanged()
        {
            SizeChanged?.Invoke();
        }

        private void LayoutChanged()
        {
            OnSizeChanged();
        }

        public override void Clear()
        {
            // Runs through the dispatcher wrapper. Setting the action to null first and then the
            // reason leaves both null before the lists are rebuilt.
            _dispatcherWrapper.Invoke(() =>
            {
                SelectedAction = null;
                SelectedReason = null;
                // This resets to null, not to empty; Validate and Undo test with IsNullOrEmpty and
                // IsNullOrWhiteSpace, so both mean no comment.
                Comment = null;
                RepopulateLists();
            });
        }

        private void RepopulateLists()
        {
            // Both lists are emptied before the provider is queried, so a null or empty result
            // leaves them empty.
            AvailableActions.Clear();
            _availableReasons.Clear();
            var availableActions = _stateOptionsProvider.GetActionsForOperation(DeadlineOperation, CurrentState);
            var availableReasons = _stateOptionsProvider.GetReasonsForOperation(DeadlineOperation, CurrentState);

            if (availableReasons != null && availableReasons.Any())
                _availableReasons.AddRange(availableReasons);

            if (availableActions != null && availableActions.Any())
                AvailableActions.AddRange(availableActions.Distinct());

            // Re-notifies the grouped view, whose reference itself does not change.
            OnPropertyChanged(() => CategorisedAvailableReasons);
        }

        public bool RequiresDeadline
        {
            get
            {
                var state = _currentState;
                // This is true only when every action of the current state carries the
                // RequiresDeadline flag. A null state gives false, and a state with no actions
                // gives true, because All is true on an empty sequence.
                return state?.Actions.All(x => (x.Options & HiddenReasonOptions.RequiresDeadline) == HiddenReasonOptions.RequiresDeadline) ?? false;
            }
        }

        /// <summary>
        /// Queries the provider on every read.
        /// </summary>
        public bool CanModifyDeadline => _stateOptionsProvider.GetAllAvailableActions(CurrentState).Any();

        private void DeadlineOperationChanged(DeadlineOperation deadlineOperation)
        {
            // Clear rebuilds the lists for the new operation first, so for Added the first action
            // offered for that operation becomes the selection and the field is marked dirty.
            Clear();
            if (deadlineOperation == DeadlineOperation.Added)
            {
                SelectedAction = AvailableActions.FirstOrDefault();
            }
            _undoCommand?.RaiseCanExecuteChanged();
            LayoutChanged();
            DetectChanges();
            // Reset last, so a newly chosen operation does not show errors left over from an
            // earlier Validate.
            ValidationRequested = false;
        }

        private void DetectChanges()
        {
            // The dirty state follows only the selections, so a comment alone does not mark the
            // field as changed.
            if (SelectedAction == null && SelectedReason == null)
            {
                HasPendingChange = false;
                IsDirty = false;
            }
            else
            {
                HasPendingChange = true;
                IsDirty = true;
            }
        }

        private bool CanUndo()
        {
            // Undo is offered only for Modified and Removed deadlines.
            return DeadlineOperation == DeadlineOperation.Modified ||
                DeadlineOperation == DeadlineOperation.Removed;
        }

        private void Undo()
        {
            // Confirmation is asked for only when there is a pending selection and a non-blank
            // comment; otherwise the undo runs at once.
            if (HasPendingChange && !string.IsNullOrWhiteSpace(Comment))
            {
                Warn(
                    Resources.UndoDeadlineWarningCaption,
                    Resources.UndoDeadlineWarningContent,
                    false,
                    ExecuteUndo);
            }
            else
            {
                ExecuteUndo();
            }
        }

        private void ExecuteUndo()
        {
            // Reinitialising with the same state clears the selections, comment and flags and
            // rebuilds the lists, and only after that are listeners told.
            Initialise(CurrentState);
            DeadlineUndone();
        }

        /// <summary>
        /// The base-class hooks from here on do nothing. Validate(string) reports no per-property
        /// error, so validation for this field goes through Validate().
        /// </summary>
        public override void SetDefaultIfNecessary(bool forceUpdate = false) { }

        public override void LoadFieldData() { }

        public override void Revalidate() { }

        public override string Validate(string propertyName) { return string.Empty; }

        public override string GetKeyForFilter() { return string.Empty; }

        public override void Update(Guid userId) { }

        public override void Update(string parentValue) { }
    }
}
