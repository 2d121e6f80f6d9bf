/*
 * Nullable-date field for a requested deadline that also carries an effort estimate.
 */
using System;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IRequestedDeadlineSelectionViewModel : INullableDateSelectionViewModel, ISingleItemFieldViewModel<DateTime?>
    {
        TimeSpan EffortEstimate { get; set; }
    }
}
