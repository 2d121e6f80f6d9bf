/*
 * A deadline's state id, with an optional invoked action id, supplied reason id, comment,
 * deadline, delivery date and override; the nullable fields stay null when absent.
 */
using System;

namespace TalraLio.Client.API.Model.Deadline
{
    public class DeadlineInformation
    {
        public int ChangeIndex { get; set; }

        public int StateId { get; set; }

        public int? InvokedActionId { get; set; }

        public int? SuppliedReasonId { get; set; }

        public string Comment { get; set; }

        public DateTime? Deadline { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public long? Override { get; set; }
    }
}
