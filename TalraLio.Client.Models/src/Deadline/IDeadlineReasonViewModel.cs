/*
 * Contract for a change reason view model, with display text, comment requirement and owning
 * action.
 */
using TalraLio.Client.API.Model.Deadline;

namespace TalraLio.Client.Models.Deadline
{
    public interface IDeadlineReasonViewModel
    {
        string DisplayText { get; set; }
        int Id { get; }
        ChangeReason Reason { get; }
        bool RequiresComment { get; set; }
        IDeadlineActionViewModel Action { get; set; }
    }
}
