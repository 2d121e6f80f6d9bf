/*
 * Selects the deadline actions and reasons a user may pick, based on a deadline state and the kind
 * of change made to a task's deadline. GetAllAvailableActions narrows a state's actions by the
 * state's options. The operation-specific methods then filter that set by the NoNowTaskCreation
 * and ShouldModifyOtherTasks flags, flattening actions into their reasons where reasons are
 * requested. GetMissedReasons works separately on the state's missed actions. The class holds no
 * state.
 */
namespace TalraLio.Client.Forms.Helpers.Deadline
{
    using System.Collections.Generic;
    using System.Linq;

    using TalraLio.Client.API.Model.Deadline;
    using TalraLio.Client.Forms.Model;
    using TalraLio.Client.Models.Deadline;

    public class StateOptionsProvider : IStateOptionsProvider
    {
        public List<IDeadlineActionViewModel> GetActionsForOperation(DeadlineOperation deadlineOperation, IDeadlineStateViewModel currentState)
        {
            var returnActions = new List<IDeadlineActionViewModel>();

            // Removed and Modified yield no actions here; GetReasonsForOperation handles them and
            // excludes the other operations, so the two methods split the operations between them.
            if (currentState == null || deadlineOperation == DeadlineOperation.Removed || deadlineOperation == DeadlineOperation.Modified)
            {
                return returnActions;
            }

            var actions = GetAllAvailableActions(currentState);
            // Any operation value without a case leaves returnActions as the empty list.
            switch (deadlineOperation)
            {
                case DeadlineOperation.Retained:
                case DeadlineOperation.Added:
                    // Example: an action flagged both NoNowTaskCreation and ShouldModifyOtherTasks
                    // is offered for Added and Retained, while one with ShouldModifyOtherTasks
                    // alone is not.
                    returnActions = actions.Where(x => (x.Options & DeadlineActionOptions.NoNowTaskCreation) == DeadlineActionOptions.NoNowTaskCreation && (x.Options & DeadlineActionOptions.ShouldModifyOtherTasks) == DeadlineActionOptions.ShouldModifyOtherTasks).ToList();
                    break;
                case DeadlineOperation.None:
                    // The opposite test applies here: ShouldModifyOtherTasks must be set and
                    // NoNowTaskCreation must be clear.
                    returnActions = actions.Where(x => (x.Options & DeadlineActionOptions.ShouldModifyOtherTasks) == DeadlineActionOptions.ShouldModifyOtherTasks && (x.Options & DeadlineActionOptions.NoNowTaskCreation) == 0).ToList();
                    break;
            }

            return returnActions;
        }

        public List<IDeadlineReasonViewModel> GetReasonsForOperation(DeadlineOperation deadlineOperation, IDeadlineStateViewModel currentState)
        {
            var reasons = new List<IDeadlineReasonViewModel>();

            if (currentState == null || deadlineOperation == DeadlineOperation.None || deadlineOperation == DeadlineOperation.Retained || deadlineOperation == DeadlineOperation.Added)
            {
                return reasons;
            }

            var actions = GetAllAvailableActions(currentState);
            switch (deadlineOperation)
            {
                // Removed gathers the reasons of actions without NoNowTaskCreation, and Modified
                // gathers those of actions with it; the reasons of all matching actions are
                // concatenated.
                case DeadlineOperation.Removed:
                {
                    reasons = actions.Where(x => (x.Options & DeadlineActionOptions.NoNowTaskCreation) == 0)
                        .SelectMany(x => x.Reasons).ToList();
                    break;
                }
                case DeadlineOperation.Modified:
                {
                    reasons = actions.Where(x => (x.Options & DeadlineActionOptions.NoNowTaskCreation) == DeadlineActionOptions.NoNowTaskCreation)
                        .SelectMany(x => x.Reasons).ToList();
                    break;
                }
            }

            return reasons;
        }

        public List<IDeadlineReasonViewModel> GetMissedReasons(IDeadlineStateViewModel currentState)
        {
            // currentState must not be null; unlike the other methods, this one dereferences it
            // without a check.
            IEnumerable<IDeadlineActionViewModel> state = currentState.MissedActions;
            // For a due-date-limited state, only carbon-copy missed actions contribute reasons;
            // otherwise every missed action does.
            if ((currentState.Options & DeadlineStateOptions.DueDateLimit) == DeadlineStateOptions.DueDateLimit)
            {
                state = state.Where(x => (x.Options & DeadlineActionOptions.CarbonCopyAction) == DeadlineActionOptions.CarbonCopyAction);
            }

            return state.SelectMany(y => y.Reasons).ToList();
        }

        public IEnumerable<IDeadlineActionViewModel> GetAllAvailableActions(IDeadlineStateViewModel state)
        {
            IEnumerable<IDeadlineActionViewModel> allAvailableActions = new List<IDeadlineActionViewModel>();

            if (state != null)
            {
                // The switch compares Options exactly, so a state whose Options combine several
                // flags matches no case and gets the empty list.
                switch (state.Options)
                {
                    case DeadlineStateOptions.DueDateLimit:
                        // An action is kept only when its target state has exactly this state's
                        // option and it is not a carbon-copy action.
                        allAvailableActions = state.Actions.Where(x => x.TargetState.Options == DeadlineStateOptions.DueDateLimit && (x.Options & DeadlineActionOptions.CarbonCopyAction) == 0);
                        break;
                    case DeadlineStateOptions.Timed:
                        allAvailableActions = state.Actions.Where(x => x.TargetState.Options == DeadlineStateOptions.Timed && (x.Options & DeadlineActionOptions.CarbonCopyAction) == 0);
                        break;
                    case DeadlineStateOptions.NoDeadline:
                    case DeadlineStateOptions.None:
                        // States without a deadline offer only BackToWork actions.
                        allAvailableActions = state.Actions.Where(x => x.Type == DeadlineActionType.BackToWork);
                        break;
                }
            }

            // The result is a deferred query over state.Actions and is evaluated again each time
            // it is enumerated.
            return allAvailableActions;
        }
    }
}
