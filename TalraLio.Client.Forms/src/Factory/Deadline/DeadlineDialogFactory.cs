/*
 * Creates a new missed-deadline dialog view model around the supplied date picker view model on
 * each call, keeping no state of its own.
 */
namespace TalraLio.Client.Forms.Factory.Deadline
{
    using TalraLio.Client.Common.UI.DatePicker.Interfaces;
    using TalraLio.Client.Forms.Validation;

    public class DeadlineDialogFactory : IDeadlineDialogFactory
    {
        public IDeadlineMissedDialogViewModel CreateMissedDialog(IDatePickerViewModel datePickerViewModel)
        {
            return new DeadlineMissedDialogViewModel(datePickerViewModel);
        }
    }
}
