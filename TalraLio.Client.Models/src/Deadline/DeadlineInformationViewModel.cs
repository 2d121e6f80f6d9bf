/*
 * Wraps a DeadlineInformation record for binding, so each setter writes into the record and raises
 * a change notification. One constructor starts a fresh record in a given state. The other adopts
 * an existing record and resolves its stored state, action and reason ids against state view
 * models. The reason is resolved only after the action, because it is looked up in that action's
 * Reasons.
 */
using Microsoft.Practices.Prism.Mvvm;
using TalraLio.Client.API.Model.Deadline;
using System.Collections.Generic;
using System;
using System.Linq;

namespace TalraLio.Client.Models.Deadline
{
    public class DeadlineInformationViewModel : BindableBase, IDeadlineInformationViewModel
    {
        private readonly DeadlineInformation _deadlineInformation;

        private IDeadlineStateViewModel _deadlineState;
        private IDeadlineActionViewModel _deadlineAction;
        private IDeadlineReasonViewModel _deadlineReason;

        public DeadlineInformationViewModel(IDeadlineStateViewModel state)
        {
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            // A new record starts in the given state with ChangeIndex 0; action, reason, comment,
            // dates and override keep their defaults.
            _deadlineInformation = new DeadlineInformation()
            {
                StateId = state.Id,
                ChangeIndex = 0
            };

            DeadlineState = state;
        }
        
        public DeadlineInformationViewModel(DeadlineInformation deadlineInformation, IList<IDeadlineStateViewModel> states)
        {
            if (deadlineInformation == null)
            {
                throw new ArgumentNullException("deadlineInformation");
            }

            if (states == null)
            {
                throw new ArgumentNullException("states");
            }
            
            _deadlineInformation = deadlineInformation;
            // Actions are pooled from all states, so a stored action is found even if it sits
            // under a state other than the current one. Distinct drops duplicate entries, and
            // SingleOrDefault below throws if two remaining actions share an Id.
            var actions = states.SelectMany(x => x.Actions).Distinct().ToList();
            // With no matching state, DeadlineState is null and the setter leaves StateId as
            // stored.
            DeadlineState = states.SingleOrDefault(x => x.Id == deadlineInformation.StateId);

            if (deadlineInformation.InvokedActionId.HasValue)
            {
                // Assigning through the setter writes back the found Id; an unmatched id, say 7
                // with no action 7 in any state, sets InvokedActionId to null.
                DeadlineAction = actions.SingleOrDefault(x => x.Id == deadlineInformation.InvokedActionId);
            }

            // Without a resolved action the reason is not looked up, so DeadlineReason stays null
            // while SuppliedReasonId keeps its stored value.
            if (DeadlineAction != null)
            {
                if (deadlineInformation.SuppliedReasonId.HasValue)
                {
                    DeadlineReason = DeadlineAction.Reasons.SingleOrDefault(x => x.Id == deadlineInformation.SuppliedReasonId);
                }
            }
        }

        public IDeadlineStateViewModel DeadlineState
        {
            get { return _deadlineState; }
            set
            {
                _deadlineState = value;

                // A null state is held here, but StateId keeps its previous value.
                if (value != null)
                {
                    _deadlineInformation.StateId = value.Id;
                }

                OnPropertyChanged(() => DeadlineState);
            }
        }

        public IDeadlineActionViewModel DeadlineAction
        {
            get { return _deadlineAction; }
            set
            {
                _deadlineAction = value;
                // Clearing the action clears InvokedActionId; changing it leaves DeadlineReason
                // and SuppliedReasonId as they were.
                _deadlineInformation.InvokedActionId = value == null ? (int?)null : value.Id;
                OnPropertyChanged(() => DeadlineAction);
            }
        }

        public IDeadlineReasonViewModel DeadlineReason
        {
            get { return _deadlineReason; }
            set
            {
                _deadlineReason = value;
                _deadlineInformation.SuppliedReasonId = value == null ? (int?)null : value.Id;
                OnPropertyChanged(() => DeadlineReason);
            }
        }

        public string Comment
        {
            get { return _deadlineInformation.Comment; }
            set
            {
                _deadlineInformation.Comment = value;
                OnPropertyChanged(() => Comment);
            }
        }

        public int ChangeIndex
        {
            get { return _deadlineInformation.ChangeIndex; }
            set
            {
                _deadlineInformation.ChangeIndex = value;
                OnPropertyChanged(() => ChangeIndex);
            }
        }

        public DateTime? Deadline
        {
            get { return _deadlineInformation.Deadline; }
            set
            {
                _deadlineInformation.Deadline = value;
                OnPropertyChanged(() => Deadline);
            }
        }

        public DateTime? DeliveryDate
        {
            get { return _deadlineInformation.DeliveryDate; }
            set
            {
                _deadlineInformation.DeliveryDate = value;
                OnPropertyChanged(() => DeliveryDate);
            }
        }

        public TimeSpan? Override
        {
            // The record stores whole seconds; a stored 90 reads as 1 minute 30 seconds.
            get { return _deadlineInformation.Override.HasValue ? TimeSpan.FromSeconds(_deadlineInformation.Override.Value) : (TimeSpan?)null; }
            set
            {
                // The cast truncates toward zero, so 1.9 seconds is stored as 1; null stores null.
                _deadlineInformation.Override = (long?)value?.TotalSeconds;
                OnPropertyChanged(() => Override);
            }
        }

        public DeadlineInformation DeadlineInformation => _deadlineInformation;
    }
}
