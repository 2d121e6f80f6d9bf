/*
 * Contract for choosing the deadline actions and reasons to offer from a deadline state, either by
 * the kind of deadline operation performed or for a missed deadline.
 */
namespace TalraLio.Client.Forms.Helpers.Deadline
{
    using System.Collections.Generic;

    using TalraLio.Client.Forms.Model;
    using TalraLio.Client.Models.Deadline;

    public interface IStateOptionsProvider
    {
        List<IDeadlineActionViewModel> GetActionsForOperation(DeadlineOperation deadlineOperation, IDeadlineStateViewModel currentState);

        List<IDeadlineReasonViewModel> GetReasonsForOperation(DeadlineOperation deadlineOperation, IDeadlineStateViewModel currentState);

        IEnumerable<IDeadlineActionViewModel> GetAllAvailableActions(IDeadlineStateViewModel state);

        List<IDeadlineReasonViewModel> GetMissedReasons(IDeadlineStateViewModel currentState);
    }
}
