/*
 * Lets callers, such as the owner of DueByDatePicker, ask a control to apply focus.
 */
namespace TalraLio.Client.Common.UI.DatePicker.Interfaces
{
    public interface IFocusResponder
    {
        void ApplyFocus();
    }
}
