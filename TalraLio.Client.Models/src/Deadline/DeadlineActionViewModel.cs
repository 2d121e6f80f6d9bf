/*
 * Wraps a deadline action from the API model as a bindable view-model. The constructor copies the
 * options, text and type from the wrapped action and starts with an empty reasons collection. The
 * source and target states stay null until the deadline state builder assigns them. Every settable
 * property raises a change notification through the Prism base class, so bound views refresh. Id
 * is read through to the wrapped action rather than copied.
 */
using System.Collections.ObjectModel;

using TalraLio.Client.API.Model.Deadline;

using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Models.Deadline
{
    public class DeadlineActionViewModel : BindableBase, IDeadlineActionViewModel
    {
        #region Privates

        private DeadlineActionOptions _options;
        private IDeadlineStateViewModel _sourceState;
        private IDeadlineStateViewModel _targetState;
        private ObservableCollection<IDeadlineReasonViewModel> _reasons;
        private string _displayText;
        private DeadlineActionType _type;

        #endregion

        #region Constructors

        public DeadlineActionViewModel(DeadlineAction action)
        {
            DeadlineAction = action;
            // Reasons must exist before the builder runs, because the builder appends to this
            // collection instead of replacing it.
            Reasons = new ObservableCollection<IDeadlineReasonViewModel>();
            Options = (DeadlineActionOptions)action.Options;
            DisplayText = action.Text;
            Type = action.Type;
        }

        #endregion

        #region Interface Methods

        /// <summary>
        /// The builder caches action view-models under this value, so it has to match the wrapped
        /// action's Id.
        /// </summary>
        public int Id => DeadlineAction.Id;

        public DeadlineActionOptions Options
        {
            get { return _options; }
            set
            {
                _options = value;
                // The notification is raised on every assignment, even when the same value is
                // assigned again, because the setters make no equality check.
                OnPropertyChanged(() => Options);
            }
        }

        public IDeadlineStateViewModel SourceState
        {
            get { return _sourceState; }
            set
            {
                _sourceState = value;
                OnPropertyChanged(() => SourceState);
            }
        }

        public IDeadlineStateViewModel TargetState
        {
            get { return _targetState; }
            set
            {
                _targetState = value;
                OnPropertyChanged(() => TargetState);
            }
        }

        public ObservableCollection<IDeadlineReasonViewModel> Reasons
        {
            get { return _reasons; }
            set
            {
                _reasons = value;
                OnPropertyChanged(() => Reasons);
            }
        }

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                _displayText = value;
                OnPropertyChanged(() => DisplayText);
            }
        }

        public DeadlineActionType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                OnPropertyChanged(() => Type);
            }
        }

        /// <summary>
        /// Set once in the constructor and never reassigned, so Id stays stable for the life of the
        /// instance.
        /// </summary>
        public DeadlineAction DeadlineAction { get; }

        #endregion
    }
}
