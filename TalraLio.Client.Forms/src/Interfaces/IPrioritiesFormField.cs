/*
 * Priority choice field with an attached date picker. It exposes a nullable selected date, an
 * effort estimate, calendar and popup flags, and events for priority validation results and date
 * changes. UserNeedsToSetDate and SetDefaultDueBy cover the case where a due date must be set.
 */
using System;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IPrioritiesFormField : IMultipleChoiceFormField<PriorityFormFieldOption>
    {
        IDatePickerViewModel DatePicker { get; }
        DateTime? SelectedDateTime { get;set; }
        event Action<bool> PriorityValidationOccured;
        event Action SelectedDateChanged;
        System.Windows.Visibility ShowCalendarButtonVisibility { get; }
        bool IsShowingCalendar { get; set; }
        /// <summary>
        /// Returns a DateValidationResult; it is separate from the string Validate(propertyName)
        /// inherited from IFormField.
        /// </summary>
        DateValidationResult Validate();
        bool IsShowingPopup { get; set; }
        bool IsShowingError { get; }

        bool IsCreate { get; set; }

        TimeSpan EffortEstimate { get; set; }
        bool UserNeedsToSetDate { get; set; }
        void SetDefaultDueBy();
    }
}
