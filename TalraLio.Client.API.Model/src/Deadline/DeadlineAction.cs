/*
 * Models a move between two deadline states and classifies it from the option flags of those
 * states. Type reads the MissedState and DeliveredState bits of InitialState and TargetState. For
 * a move from one missed state to another, it also reads the Revisit bit in Options.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Deadline
{
    public class DeadlineAction
    {
        public int Id { get; set; }

        internal int InitialStateId { get; set; }

        public DeadlineState InitialState { get; set; }

        internal int TargetStateId { get; set; }

        public DeadlineState TargetState { get; set; }

        /// <summary>
        /// Raw bit set in the layout of DeadlineActionOptions; Type casts Revisit to int to test
        /// it.
        /// </summary>
        public int Options { get; set; }

        public string Text { get; set; }

        public DeadlineActionType Type
        {
            get
            {
                // Without both ends the action cannot be classified, so it yields None rather than
                // dereferencing null.
                if (TargetState == null || InitialState == null)
                {
                    return DeadlineActionType.None;
                }

                // Entering a missed state from a state that is not missed: for example,
                // InitialState DefaultState (1) to TargetState MissedState (2) gives 2&2==2 and
                // 1&2==0, so Missed.
                if ((TargetState.Options & DeadlineStateOptions.MissedState) ==
                    DeadlineStateOptions.MissedState &&
                    (InitialState.Options & DeadlineStateOptions.MissedState) !=
                    DeadlineStateOptions.MissedState)
                {
                    return DeadlineActionType.Missed;
                }
                else if ((TargetState.Options & DeadlineStateOptions.MissedState) ==
                         DeadlineStateOptions.MissedState
                         && (InitialState.Options & DeadlineStateOptions.MissedState) ==
                         DeadlineStateOptions.MissedState && (Options & (int)DeadlineActionOptions.Revisit) != 0)
                {
                    return DeadlineActionType.Missed;
                }
                else if ((TargetState.Options & DeadlineStateOptions.DeliveredState) ==
                         DeadlineStateOptions.DeliveredState &&
                         (InitialState.Options & DeadlineStateOptions.DeliveredState) !=
                         DeadlineStateOptions.DeliveredState)
                {
                    return DeadlineActionType.Delivered;
                }
                else
                {
                    return DeadlineActionType.None;
                }
            }
        }

        public ICollection<ChangeReason> Reasons { get; set; }
    }
}
