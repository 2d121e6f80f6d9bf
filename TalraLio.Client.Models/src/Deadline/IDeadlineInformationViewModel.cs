/*
 * Contract implemented by DeadlineInformationViewModel: bindable state, action and reason
 * selections plus comment, dates, override and change index, all backed by the exposed
 * DeadlineInformation record.
 */
using System;
using TalraLio.Client.API.Model.Deadline;

namespace TalraLio.Client.Models.Deadline
{
    public interface IDeadlineInformationViewModel
    {
        int ChangeIndex { get; set; }
        string Comment { get; set; }
        DateTime? Deadline { get; set; }
        DateTime? DeliveryDate { get; set; }
        TimeSpan? Override { get; set; }
        IDeadlineActionViewModel DeadlineAction { get; set; }
        IDeadlineReasonViewModel DeadlineReason { get; set;  }
        IDeadlineStateViewModel DeadlineState { get; set; }
        DeadlineInformation DeadlineInformation { get; }
    }
}
