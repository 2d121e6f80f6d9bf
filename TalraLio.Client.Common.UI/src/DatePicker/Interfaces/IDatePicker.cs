using System;
using System.Collections.Generic;
using System.Windows.Input;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;

namespace TalraLio.Client.Common.UI.DatePicker.Interfaces
{
    public interface IDatePicker
    {
        void Initialise();
    }

    public interface IDatePickerViewModel
    {
        /// <summary>
        /// Non-nullable here, while the control's SelectedDate is DateTime? and can be null.
        /// </summary>
        DateTime SelectedDateTime { get; set; }
        /// <summary>
        /// MinValue and MaxValue are non-nullable here, unlike the matching control properties.
        /// </summary>
        DateTime MinValue { get; set; }
        DateTime MaxValue { get; set; }
        ICommand AdjustDayCommand { get; }
        ICommand AdjustTimeCommand { get; }
        /// <summary>
        /// Date confirmation is exposed as a command, while time confirmation is a plain method.
        /// </summary>
        ICommand ConfirmDateSelection { get; }
        void ConfirmTimeSelection();
        
        List<string> Error { get; }
        int CalendarTabIndex { get; set; }
        int TimePickerTabIndex { get; set; }

        /// <summary>
        /// Action for when the selected date is updated 
        /// </summary>
        Action<DateTime?> SelectedDateUpdated { get; set; }

        /// <summary>
        /// Unlike has focus, this is for when the calendar portion of the datepicker has focus
        /// </summary>
        bool IsCalendarFocused { get; set; }

        /// <summary>
        /// Unlike has focus, this is for when the time picker portion of the datepicker has focus
        /// </summary>
        bool IsTimePickerFocused { get; set; }

        DateValidationResult RevalidateDateTime();

        DateValidationResult ValidationState { get; }

        /// <summary>
        /// Controls the state of the calendar when it is shown. Two way bound between the calendar
        /// which sets it to false when prompting the user to confirm selection.
        /// </summary>
        bool IsCalendarShowing { get; set; }

        /// <summary>
        /// Keeps track of wheater the user still needs to choose a date.
        /// </summary>
        bool UserNeedsToSetDate { get; set; }

        /// <summary>
        /// Sets a date time validator on the textedit to be used during view binding. Prevents bad dates entered
        /// from being set.
        /// </summary>
        IDateTimeValidator DateTimeValidator { get; set; }

        bool CanClear { get; set; }

        string AutomationId { get; }
        /// <summary>
        /// Get-only here. ResetDefaultDateTime is the only member of this interface that acts on
        /// it.
        /// </summary>
        DateTime DefaultDateTime { get; }

        bool IsDeadline { get; set; }

        void ResetDefaultDateTime();
        /// <summary>
        /// DeadlineValidationRuleSet seeds its suggested-minimum rule with DateTime.MinValue.
        /// </summary>
        void SetValidatorDefaultDateTime(DateTime defaultDateTime);

        event Action CalendarClosed;
        event Action CalendarCleared;
        event Action UserNeedsToSetDateChanged;

        void SetAutomationBase(string baseAutomationId);
    }
}
