/*
 * Contract for creating the missed-deadline dialog view model from a given date picker view model.
 */
namespace TalraLio.Client.Forms.Factory.Deadline
{
    using TalraLio.Client.Common.UI.DatePicker.Interfaces;
    using TalraLio.Client.Forms.Validation;

    public interface IDeadlineDialogFactory
    {
        IDeadlineMissedDialogViewModel CreateMissedDialog(IDatePickerViewModel datePickerViewModel);
    }
}
