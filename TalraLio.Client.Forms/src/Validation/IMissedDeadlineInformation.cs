/*
 * Data recorded about a missed deadline: the selected reason, a comment, a completion time, an
 * optional override date and a read-only delivered flag.
 */
using TalraLio.Client.Models.Deadline;
using System;

namespace TalraLio.Client.Forms.Validation
{
    public interface IMissedDeadlineInformation
    {
        IDeadlineReasonViewModel SelectedReason { get; set; }

        string Comment { get; set; }
        
        DateTime Completed { get; set; }

        DateTime? OverrideValue { get; set; }

        bool IsDelivered { get; }
    }
}
