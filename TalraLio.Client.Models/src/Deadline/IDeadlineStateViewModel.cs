/*
 * Contract for a deadline state view model: the wrapped DeadlineState with its id and options, its
 * actions, and those actions split into delivery and missed types.
 */
using TalraLio.Client.API.Model.Deadline;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Models.Deadline
{
    public interface IDeadlineStateViewModel
    {
        string DisplayText { get; set; }
        int Id { get; }
        DeadlineStateOptions Options { get; }
        DeadlineState State { get; }
        ObservableCollection<IDeadlineActionViewModel> Actions { get; set; }
        List<IDeadlineActionViewModel> DeliveryActions { get; }
        List<IDeadlineActionViewModel> MissedActions { get; }
    }
}
