/*
 * Priority choice field whose options can require an escalation due date, picked through a date
 * picker. Choosing an escalating option shows the calendar button and copies the picker's date,
 * while other options close the calendar. The default due date is now plus 1.2 times the effort
 * estimate, or now plus 60 minutes when there is no estimate. It goes to the picker's validator
 * whenever EffortEstimate changes, and SetDefaultDueBy puts it in as the selected date. Validate
 * returns DateNotSet when an escalating option has no date, and otherwise relies on the picker's
 * own revalidation on create or when a non-deadline field is dirty.
 */
using System;
using System.Linq;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.NetCommon;

namespace TalraLio.Client.Forms.ViewModels
{
    public class PrioritiesFieldViewModel : MultipleChoiceFieldViewModel<PriorityFormFieldOption>, IPrioritiesFormField
    {
        public event Action<bool> PriorityValidationOccured;
        public event Action SelectedDateChanged;

        private readonly IDatePickerViewModel _datePickerViewModel;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private DateTime? _selectedDateTime;
        private bool _isShowingCalendar;
        private bool _isShowingPopup;
        private TimeSpan _effortEstimate;
        /// <summary>
        /// Example: a 2-hour estimate gives a due date 2 hours 24 minutes after now; a zero
        /// estimate falls back to the 60-minute default.
        /// </summary>
        private const double EffortMultiplier = 1.2;
        private const int DefaultDueByWithNoEffort = 1 * 60; // 60 minutes

        /// <summary>
        /// Both dependencies are required and null throws. Events are wired before the default date
        /// is set, so any SelectedDateUpdated the picker raises for that default reaches
        /// OnDateSelected.
        /// </summary>
        public PrioritiesFieldViewModel(IDatePickerViewModel datePickerViewModel, IDateTimeWrapper dateTimeWrapper, IDataProvider priorityDataProvider)
            : base(priorityDataProvider)
        {
            if (datePickerViewModel == null)
            {
                throw new ArgumentNullException(nameof(datePickerViewModel));
            }
            if (dateTimeWrapper == null)
            {
                throw new ArgumentNullException(nameof(dateTimeWrapper));
            }

            _datePickerViewModel = datePickerViewModel;
            _dateTimeWrapper = dateTimeWrapper;

            _datePickerViewModel.CalendarTabIndex = 4;
            _datePickerViewModel.TimePickerTabIndex = 5;

            _datePickerViewModel.CalendarClosed += HideCalendar;
            _datePickerViewModel.SelectedDateUpdated += OnDateSelected;
            // IsShowingError is computed from the picker's flag, so it is re-notified whenever
            // that flag changes.
            _datePickerViewModel.UserNeedsToSetDateChanged += () => OnPropertyChanged(() => IsShowingError);
            EffortEstimate = TimeSpan.Zero;
            SetDefaultDueBy();
        }

        /// <summary>
        /// When the user must set a date, the selection is cleared instead of being defaulted;
        /// otherwise only the picker is given the date, and this field picks it up through
        /// OnDateSelected.
        /// </summary>
        public void SetDefaultDueBy()
        {
            if (DatePicker.UserNeedsToSetDate)
            {
                SelectedDateTime = null;
                return;
            }

            var dateTime = GetDefaultDateTimeWithEffort();

            // setting this in the calendar so we can apply the various logic about setting the date using the validator.
            _datePickerViewModel.SelectedDateTime = dateTime;
        }

        private DateTime GetDefaultDateTimeWithEffort()
        {
            if (EffortEstimate != TimeSpan.Zero)
            {
                // Ticks are scaled and truncated: 2 hours is 72,000,000,000 ticks, and times 1.2
                // that is 86,400,000,000 ticks, which is 2 hours 24 minutes.
                return _dateTimeWrapper.Now.Add(TimeSpan.FromTicks((long)(EffortEstimate.Ticks * EffortMultiplier)));
            }
            else
            {
                return _dateTimeWrapper.Now.AddMinutes(DefaultDueByWithNoEffort);
            }
        }

        /// <summary>
        /// Ignores its argument and copies the picker's SelectedDateTime, so even
        /// OnDateSelected(null) takes the picker's current date; it writes the field directly and
        /// leaves the picker's need-date flag alone.
        /// </summary>
        protected virtual void OnDateSelected(DateTime? date)
        {
            _selectedDateTime = DatePicker.SelectedDateTime;
            OnPropertyChanged(() => SelectedDateTime);
            OnPropertyChanged(() => IsShowingError);
            SelectedDateChanged?.Invoke();
        }

        private void HideCalendar()
        {
            IsShowingCalendar = false;
            IsShowingPopup = false;
        }

        public override PriorityFormFieldOption SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                base.SelectedItem = value;
                if ((SelectedItem != null) && (SelectedItem.EscalateType == EscalateType.Escalate))
                {
                    // invoking the OnDateSelectedMethod directly for the case datetimepickerclosed is fired before the PriorityFielddViewModel
                    // SelectedDateChanged method is subscribed to it.
                    OnDateSelected(_datePickerViewModel.SelectedDateTime); // this method removes error and sets the dates correctly
                }
                else
                {
                    // Closes the calendar; the following call still copies the picker's date
                    // because OnDateSelected ignores its argument.
                    IsShowingCalendar = false;
                    OnDateSelected(null);
                }
                // The button's visibility depends on SelectedItem, so it is notified after the
                // item changes.
                OnPropertyChanged(() => ShowCalendarButtonVisibility);
            }
        }

        /// <summary>
        /// A missing or non-escalating item is always Valid. An escalating item with no date gives
        /// DateNotSet. With a date, the picker revalidates on create, or when it is not a deadline
        /// and this field is dirty; otherwise the result is Valid.
        /// </summary>
        private DateValidationResult ValidateDueByDate()
        {
            DateValidationResult result = DateValidationResult.Valid;
            if ((SelectedItem != null) && (SelectedItem.EscalateType == EscalateType.Escalate))
            {
                if (!SelectedDateTime.HasValue)
                {
                    result = DateValidationResult.DateNotSet;
                }
                else if (IsCreate || (!_datePickerViewModel.IsDeadline && IsDirty))
                {
                    result = _datePickerViewModel.RevalidateDateTime();
                }
            }

            return result;
        }

        public IDatePickerViewModel DatePicker
        {
            get { return _datePickerViewModel; }
        }

        public bool UserNeedsToSetDate
        {
            get { return DatePicker.UserNeedsToSetDate; }
            set { DatePicker.UserNeedsToSetDate = value; }
        }

        public DateTime? SelectedDateTime
        {
            get { return _selectedDateTime; }
            // A date is pushed to the picker and clears its need-date flag; null sets that flag,
            // which makes IsShowingError true while an escalating option is selected.
            set
            {
                _selectedDateTime = value;

                if (_selectedDateTime.HasValue)
                {
                    DatePicker.SelectedDateTime = value.Value;
                    UserNeedsToSetDate = false;
                }
                else
                {
                    DatePicker.UserNeedsToSetDate = true;
                }
                OnPropertyChanged(() => SelectedDateTime);
            }
        }

        public Visibility ShowCalendarButtonVisibility
        {
            get
            {
                // A null item also gives Collapsed, since null does not equal Escalate.
                return SelectedItem?.EscalateType != EscalateType.Escalate
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }
        }

        public DateValidationResult Validate()
        {
            return ValidateDueByDate();
        }

        public bool IsShowingPopup
        {
            get { return _isShowingPopup; }
            set
            {
                _isShowingPopup = value;
                OnPropertyChanged(() => IsShowingPopup);
            }
        }

        public bool IsShowingError
        {
            // True only when an escalating option is selected and the picker still needs a date
            // from the user.
            get { return (SelectedItem?.EscalateType == EscalateType.Escalate) && DatePicker.UserNeedsToSetDate; }
        }

        public bool IsCreate { get; set; }

        public bool IsShowingCalendar
        {
            get { return _isShowingCalendar; }
            // Opening clears the need-date flag, fills in the default when no date is set, and
            // opens the popup; closing leaves the popup alone, and HideCalendar closes both.
            set
            {
                _isShowingCalendar = value;
                if (_isShowingCalendar)
                {
                    _datePickerViewModel.UserNeedsToSetDate = false;

                    if (!SelectedDateTime.HasValue)
                    {
                        SetDefaultDueBy();
                    }

                    IsShowingPopup = true;
                }

                OnPropertyChanged(() => IsShowingCalendar);
            }
        }

        public TimeSpan EffortEstimate
        {
            get { return _effortEstimate; }
            // Each change recomputes the default from the current time for the picker's validator;
            // it does not move a date that is already selected.
            set
            {
                _effortEstimate = value;
                var defaultDateTime = GetDefaultDateTimeWithEffort();
                DatePicker.SetValidatorDefaultDateTime(defaultDateTime);
            }
        }

        public override void SetItemByOptionId(Guid id)
        {
            // After the base selects the option, the same date handling as in the SelectedItem
            // setter runs, but the calendar is not closed here.
            base.SetItemByOptionId(id);
            if ((SelectedItem != null) && (SelectedItem.EscalateType == EscalateType.Escalate))
            {
                // invoking the OnDateSelectedMethod directly for the case datetimepickerclosed is fired before the PriorityFielddViewModel
                // SelectedDateChanged method is subscribed to it.
                OnDateSelected(_datePickerViewModel.SelectedDateTime);
            }
            else
            {
                OnDateSelected(null);
            }
        }

        /// <summary>
        /// Deadline pickers take the first option flagged IsDefaultDueBy and others take the first
        /// flagged IsDefault; with no match SelectedItem becomes null. Either way the overridden
        /// setter runs, so the date handling runs too.
        /// </summary>
        public override void LoadFieldData()
        {
            if (_datePickerViewModel.IsDeadline)
            {
                SelectedItem = Items.FirstOrDefault(x => x.IsDefaultDueBy);
            }
            else
            {
                SelectedItem = Items.FirstOrDefault(x => x.IsDefault);
            }

            OnPropertyChanged(() => SelectedItem);
        }
    }
}
