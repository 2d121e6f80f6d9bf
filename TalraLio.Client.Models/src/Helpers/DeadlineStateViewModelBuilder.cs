/*
 * Turns API deadline states into a linked graph of view-models. Each state gets its actions, and
 * each action gets its reasons and its initial and target states. Two dictionaries keyed by Id
 * cache what has been built during one public Build call. A state or action that is reached again
 * through an action's links therefore resolves to the same instance instead of being built again,
 * and this also ends recursion on cycles. Both public entry points clear the caches under one
 * lock, so a graph never mixes instances from different calls.
 */
using System.Collections.Generic;

using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.Models.Deadline;

namespace TalraLio.Client.Models.Helpers
{
    public class DeadlineStateViewModelBuilder : IDeadlineStateViewModelBuilder
    {
        private readonly IDictionary<int, IDeadlineStateViewModel> _stateViewModels;
        private readonly IDictionary<int, IDeadlineActionViewModel> _actionViewModels;
        private readonly object _lock = new object();

        public DeadlineStateViewModelBuilder()
        {
            _stateViewModels = new Dictionary<int, IDeadlineStateViewModel>();
            _actionViewModels = new Dictionary<int, IDeadlineActionViewModel>();
        }

        public IList<IDeadlineStateViewModel> Build(IList<DeadlineState> states)
        {
            lock (_lock)
            {
                // Clearing the caches first means that ids met in an earlier call don't hand back
                // view-models from that earlier graph.
                _stateViewModels.Clear();
                _actionViewModels.Clear();
                return BuildInternal(states);
            }
        }

        public IDeadlineStateViewModel Build(DeadlineState state)
        {
            lock (_lock)
            {
                _stateViewModels.Clear();
                _actionViewModels.Clear();
                return BuildInternal(state);
            }
        }

        private IList<IDeadlineStateViewModel> BuildInternal(IList<DeadlineState> states)
        {
            var result = new List<IDeadlineStateViewModel>();
            foreach (var state in states)
            {
                var stateViewModel = BuildInternal(state);
                result.Add(stateViewModel);
            }
            return result;
        }

        private IDeadlineStateViewModel BuildInternal(DeadlineState state)
        {
            // A state already built in this pass is returned as it is, even if its actions are
            // still being filled in higher up the call stack.
            if (_stateViewModels.ContainsKey(state.Id))
            {
                return _stateViewModels[state.Id];
            }

            IDeadlineStateViewModel stateViewModel = new DeadlineStateViewModel(state);
            // The state is registered before its actions are built. Example: state 1 has action 7
            // targeting state 2, whose action 8 targets state 1. The path 1 → 7 → 2 → 8 → 1 finds
            // state 1 in the cache and stops.
            _stateViewModels.Add(stateViewModel.Id, stateViewModel);

            if (state.Actions != null)
            {
                foreach (var action in state.Actions)
                {
                    // This call resolves to the private action overload, which shares the same
                    // caches.
                    stateViewModel.Actions.Add(Build(action));
                }
            }

            return stateViewModel;
        }

        private IDeadlineActionViewModel Build(DeadlineAction action)
        {
            if (_actionViewModels.ContainsKey(action.Id))
            {
                return _actionViewModels[action.Id];
            }

            var actionViewModel = new DeadlineActionViewModel(action);
            // The action is registered before its reasons and states are built, for the same cycle
            // reason as states.
            _actionViewModels.Add(actionViewModel.Id, actionViewModel);

            if (action.Reasons != null)
            {
                foreach (var reason in action.Reasons)
                {
                    // Each reason gets a back-reference to the action that owns it.
                    actionViewModel.Reasons.Add((Build(reason, actionViewModel)));
                }
            }

            if (action.InitialState != null)
            {
                actionViewModel.SourceState = BuildInternal(action.InitialState);
            }

            if (action.TargetState != null)
            {
                actionViewModel.TargetState = BuildInternal(action.TargetState);
            }

            return actionViewModel;
        }

        private DeadlineReasonViewModel Build(ChangeReason reason, IDeadlineActionViewModel action)
        {
            return new DeadlineReasonViewModel(reason)
            {
                Action = action
            };
        }
    }
}
