/*
 * Dialog view model for a missed deadline. It extends the missed-deadline data with a date picker,
 * a reasons view, an optional delivery-date override, a Difference text and submit/cancel
 * commands. Callback receives the missed-deadline information, and RequestClose asks the host to
 * close the dialog.
 */
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Models.Deadline;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace TalraLio.Client.Forms.Validation
{
    public interface IDeadlineMissedDialogViewModel : IMissedDeadlineInformation
    {
        IDatePickerViewModel DatePicker { get; }

        bool IsShowingCalendar { get; set; }

        ICollectionView Reasons { get; set; }

        DateTime Deadline { get; set; }

        bool CanOverrideDeliveryDate { get; set; }

        bool OverrideDeliveryDate { get; set; }

        string Difference { get; }

        ICommand Submit { get; }

        ICommand Cancel { get; }

        /// <summary>
        /// Typed as IMissedDeadlineInformation, so a handler sees only the data and not the
        /// dialog's commands.
        /// </summary>
        Action<IMissedDeadlineInformation> Callback { get; set; }

        Action<RequestCloseEventArgs> RequestClose { get; set; }
    }
}
