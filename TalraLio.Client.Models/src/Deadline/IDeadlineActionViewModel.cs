/*
 * Contract for a deadline action view model: the wrapped DeadlineAction, its source and target
 * states, type, options and the reasons that can be supplied with it.
 */
using System.Collections.ObjectModel;
using TalraLio.Client.API.Model.Deadline;

namespace TalraLio.Client.Models.Deadline
{
    public interface IDeadlineActionViewModel
    {
        DeadlineAction DeadlineAction { get; }
        string DisplayText { get; set; }
        int Id { get; }
        IDeadlineStateViewModel SourceState { get; set; }
        IDeadlineStateViewModel TargetState { get; set; }
        DeadlineActionType Type { get; set; }
        DeadlineActionOptions Options { get; set; }
        ObservableCollection<IDeadlineReasonViewModel> Reasons { get; }
    }
}
