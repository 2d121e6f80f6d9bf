/*
 * Nullable-date field with a date picker, a clear command, a culture for formatting, calendar
 * visibility, text to show when empty, and a DateUpdated callback.
 */
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using System;
using System.Globalization;
using System.Windows.Input;

namespace TalraLio.Client.Forms.ViewModels
{
    public interface INullableDateSelectionViewModel : ISingleItemFieldViewModel<Nullable<DateTime>>
    {
        Action<DateTime?> DateUpdated { get; set; }
        ICommand ClearCalendarCommand { get; }
        IDatePickerViewModel DatePicker { get; }
        CultureInfo CurrentCulture { get; }
        bool IsShowingCalendar { get; set; }
        string NullText { get; set; }
    }
}
