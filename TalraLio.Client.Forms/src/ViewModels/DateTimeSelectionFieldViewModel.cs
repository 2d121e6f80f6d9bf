/*
 * Ties a date-and-time form field to a shared date picker view model. The constructor subscribes
 * to the picker's SelectedDateUpdated and CalendarClosed events, so dates picked there flow into
 * CurrentValue and closing the picker clears both visibility flags. Opening the calendar through
 * IsShowingCalendar first pushes this field's tab index and current value into the picker.
 * SetDefaultIfNecessary seeds the value from DefaultValue or the wrapped clock, and
 * CustomProfilingFieldValue writes it back as invariant text in the same form the default is
 * parsed from.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class DateTimeSelectionFieldViewModel : SingleItemFieldViewModel<DateTime>
    {
        private readonly IDatePickerViewModel _datePickerViewModel;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        private bool _isShowingCalendar;

        private readonly CultureInfo _currentCulture = CultureInfo.CurrentCulture;

        public DateTimeSelectionFieldViewModel(IDataProvider dataProvider,
            IDatePickerViewModel datePickerViewModel,
            IDateTimeWrapper dateTimeWrapper)
            : base(dataProvider)
        {
            if (datePickerViewModel == null)
            {
                throw new ArgumentNullException("dataPickerViewModel");
            }

            _datePickerViewModel = datePickerViewModel;
            _dateTimeWrapper = dateTimeWrapper;
            // These subscriptions are the only path from user picks back to CurrentValue; without
            // them the picker and the field drift apart.
            _datePickerViewModel.SelectedDateUpdated += OnSelectedDateUpdated;
            _datePickerViewModel.CalendarClosed += OnDatePickerClosed;
        }

        private void OnSelectedDateUpdated(DateTime? date)
        {
            // A null date, such as from a cleared picker, leaves the current value unchanged.
            if (date.HasValue)
            {
                CurrentValue = date.Value;
            }
        }

        private void OnDatePickerClosed()
        {
            _datePickerViewModel.IsCalendarShowing = false;
            IsShowingCalendar = false;
        }

        public IDatePickerViewModel DatePicker
        {
            get
            {
                return _datePickerViewModel;
            }
        }

        public CultureInfo CurrentCulture
        {
            get
            {
                return _currentCulture;
            }
        }

        /// <summary>
        /// forceUpdate is not consulted, so the value is overwritten on every call; a null or empty
        /// DefaultValue yields the current time from the wrapper.
        /// </summary>
        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            if (string.IsNullOrEmpty(DefaultValue))
            {
                // Assigns the backing field directly rather than going through the CurrentValue
                // setter.
                _currentValue = _dateTimeWrapper.Now;
                return;
            }
            try
            {
                // The stored value is written in the invariant form (CustomProfilingFieldValue), so it is read with
                // the invariant culture. Text that is not a valid date falls back to the current time below.
                _currentValue = (DateTime)Convert.ChangeType(DefaultValue, typeof(DateTime), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                _currentValue = _dateTimeWrapper.Now;
            }
        }

        public bool IsShowingCalendar
        {
            get
            {
                return _isShowingCalendar;
            }
            set
            {
                _isShowingCalendar = value;
                // Only opening copies state into the picker; closing leaves its tab indexes and
                // selected date as they were. Both tab indexes get ControlIndex so keyboard order
                // follows this field.
                if (value)
                {
                    _datePickerViewModel.CalendarTabIndex = ControlIndex;
                    _datePickerViewModel.TimePickerTabIndex = ControlIndex;
                    _datePickerViewModel.SelectedDateTime = CurrentValue;
                }
                OnPropertyChanged(() => IsShowingCalendar);
            }
        }

        public override string CustomProfilingFieldValue
        {
            get
            {
                // Fixed invariant pattern of year/month/day with 24-hour hours:minutes; seconds
                // are dropped, so a value read back through SetDefaultIfNecessary comes out
                // truncated to the minute.
                return CurrentValue.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
            }
        }
    }
}
