/*
 * Holds the state behind the date picker: the chosen date and time, its bounds, focus and tab
 * order between calendar and time picker, and commands to shift the day or time, confirm, close
 * and clear. Each real change to SelectedDateTime reruns the assigned validator, refreshes
 * ValidationState and Error, and makes the close command requery, so closing is allowed only while
 * the date is not Invalid. IsDeadline selects the validator's rule set, and
 * SetValidatorDefaultDateTime pushes a default date into the matching rule in both sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Extensions;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets;
using TalraLio.Logging;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Common.UI.DatePicker.ViewModel
{
    public class DatePickerViewModel : BindableBase, IDatePickerViewModel
    {
        /// <summary>
        /// Both events start with an empty handler so they can be raised without a null check.
        /// </summary>
        public event Action CalendarClosed = () => { };
        public event Action CalendarCleared = () => { };

        private string _automationBase;

        private DateTime _selectedDateTime;

        private DateTime _minValue;

        private DateTime _maxValue;

        private bool _isCalendarFocused;

        private bool _isTimePickerFocused;

        /// <summary>
        /// Starts true, so the calendar stays shown until the close or clear command hides it.
        /// </summary>
        private bool _isCalendarShowing = true;

        private bool _canClear;

        private bool _userNeedsToSetDate;

        private int _calendarTabIndex;

        private int _timePickerTabIndex;

        private ICommand _adjustDayCommand;

        private ICommand _confirmDateSelectionCommand;

        private ICommand _adjustTimeCommand;

        private readonly IDateTimeWrapper _dateTimeWrapper;

        /// <summary>
        /// DateTime.MinValue marks "not yet computed"; the DefaultDateTime getter fills it on first
        /// read.
        /// </summary>
        private DateTime _defaultDateTime = DateTime.MinValue;

        private DateValidationResult _validationState;
        
        private IDateTimeValidator _dateTimeValidator;

        /// <summary>
        /// Typed as DelegateCommand so the setters can call RaiseCanExecuteChanged. Both stay null
        /// until their command property is first read, and the null-conditional calls skip them
        /// until then.
        /// </summary>
        private DelegateCommand _closeCalendar;

        private DelegateCommand _clearCalendar;

        public DatePickerViewModel(IDateTimeWrapper dateTimeWrapper)
        {
            // Fails at construction, since DefaultDateTime reads the wrapper.
            if (dateTimeWrapper == null) throw new ArgumentNullException(nameof(dateTimeWrapper));

            _dateTimeWrapper = dateTimeWrapper;
        }

        public void SetAutomationBase(string baseAutomationId)
        {
            _automationBase = baseAutomationId;
        }

        public void ResetDefaultDateTime()
        {
            // Clears the cache so the next DefaultDateTime read computes the value again from the
            // wrapper's current time.
            _defaultDateTime = DateTime.MinValue;
        }

        public void SetValidatorDefaultDateTime(DateTime defaultDateTime)
        {
            // A null validator, a null set or a set without the rule is skipped. The rerun after
            // both updates makes ValidationState and Error reflect the new default at once.
            SetDeadlineBeforeDefaultValidationRuleDateTime(defaultDateTime, DateTimeValidator?.RuleSet);
            
            SetDeadlineBeforeDefaultValidationRuleDateTime(defaultDateTime, DateTimeValidator?.DeadlineValidationRuleSet);

            RevalidateDateTime();
        }

        private static void SetDeadlineBeforeDefaultValidationRuleDateTime(DateTime defaultDateTime, IDateTimeValidationRuleSet ruleSet)
        {
            // Matches the exact type only, so a subclass of the rule is not found, and only the
            // first match in each set is updated.
            var deadlineBeforeRule = ruleSet?
                .ValidationRules?
                .FirstOrDefault(x => x.GetType() == typeof(DeadlineBeforeDefaultValidationRule));

            if (deadlineBeforeRule is DeadlineBeforeDefaultValidationRule deadlineBeforeDefaultValidationRule)
            {
                // Seconds and smaller parts are dropped. For example, a default of 14:05:42
                // becomes 14:05:00, so a chosen 14:05:10 is on or after it and draws no warning.
                var defaultToCompare = new DateTime(defaultDateTime.Year, defaultDateTime.Month, defaultDateTime.Day, defaultDateTime.Hour,
                    defaultDateTime.Minute, 0);

                deadlineBeforeDefaultValidationRule.DefaultDateTime = defaultToCompare;
            }
        }

        public DateTime DefaultDateTime
        {
            get
            {
                // Filled from the wrapper's Now through GetDefaultDueBy, then cached until
                // ResetDefaultDateTime clears it.
                if (_defaultDateTime == DateTime.MinValue)
                {
                    _defaultDateTime = _dateTimeWrapper.Now.GetDefaultDueBy();
                }
                
                return _defaultDateTime; 
            }
        }

        public bool IsDeadline { get; set; }

        public IDateTimeValidator DateTimeValidator
        {
            get => _dateTimeValidator;
            set => _dateTimeValidator = value;
        }

        /// <summary>
        /// Each id appends a fixed suffix to the base, so base "dueBy" gives "dueBy_calendar".
        /// Before SetAutomationBase the base is null and interpolates as empty, giving "_calendar".
        /// </summary>
        public string AutomationId => $"{_automationBase}_calendar";
        public string AutomationIdTime => $"{_automationBase}_time";
        public string AutomationIdError => $"{_automationBase}_error";
        public string AutomationIdAdd15 => $"{_automationBase}_add15";
        public string AutomationIdDec15 => $"{_automationBase}_dec15";

        public DateTime SelectedDateTime
        {
            get => _selectedDateTime;
            set
            {
                // Only a real change revalidates, notifies and calls SelectedDateUpdated.
                // Validation runs before the notification, so bindings see the new ValidationState
                // and Error together with the new date.
                if (_selectedDateTime.CompareTo(value) != 0)
                {
                    _selectedDateTime = value;
                    RevalidateDateTime();
                    OnPropertyChanged(() => SelectedDateTime);
                    SelectedDateUpdated?.Invoke(value);
                }

                // The close command requeries on every assignment, even an unchanged one. An
                // InvalidOperationException from that call is reported through CalriNor and
                // swallowed, so the assignment itself still completes.
                try
                {
                    _closeCalendar?.RaiseCanExecuteChanged();
                }
                catch (InvalidOperationException e)
                {
                    CalriNor.Error("An issue occured while updating the calendar.");
                    CalriNor.Exception(e);
                }
               
            }
        }

        public DateTime MinValue
        {
            get => _minValue;
            set
            {
                _minValue = value;
                OnPropertyChanged(() => MinValue);
            }
        }

        public DateTime MaxValue
        {
            get
            {
                // An unset field equals DateTime.MinValue and is read as "no upper bound". The
                // first read stores DateTime.MaxValue through the setter, which also raises a
                // change, and an explicit MinValue is replaced the same way.
                if (_maxValue == DateTime.MinValue)
                {
                    MaxValue = DateTime.MaxValue;
                }

                return _maxValue;
            }
            set
            {
                _maxValue = value;
                OnPropertyChanged(() => MaxValue);
            }
        }

        /// <summary>
        /// Created on first read and then reused. The parameter is a nullable count of days here,
        /// or minutes for AdjustTimeCommand, and a null parameter throws in the handler.
        /// </summary>
        public ICommand AdjustDayCommand =>
            _adjustDayCommand ?? (_adjustDayCommand = new DelegateCommand<int?>(AdjustDay));

        public ICommand AdjustTimeCommand =>
            _adjustTimeCommand ?? (_adjustTimeCommand = new DelegateCommand<int?>(AdjustTime));

        /// <summary>
        /// Confirming a date moves focus from the calendar to the time picker.
        /// </summary>
        public ICommand ConfirmDateSelection =>
            _confirmDateSelectionCommand ??
            (_confirmDateSelectionCommand = new DelegateCommand(() => { SetTimePickerFocus(true); }));

        /// <summary>
        /// CanExecute reruns validation, so each requery also refreshes ValidationState and Error.
        /// Warn still allows closing, and with no validator the command is always enabled.
        /// </summary>
        public ICommand CloseCalendar =>
            _closeCalendar ?? (_closeCalendar = new DelegateCommand(
                ClosingCalendar,
                () => RevalidateDateTime() != DateValidationResult.Invalid));
        
        /// <summary>
        /// Enabled only while CanClear is true; the CanClear setter triggers the requery.
        /// </summary>
        public ICommand ClearCalendar =>
            _clearCalendar ?? (_clearCalendar = new DelegateCommand(
                ClearingCalendar,
                () => CanClear));

        private void ClearingCalendar()
        {
            IsCalendarShowing = false;
            CalendarCleared();
        }

        private void ClosingCalendar()
        {
            IsCalendarShowing = false;
            CalendarClosed();
        }

        public int CalendarTabIndex
        {
            get => _calendarTabIndex;
            set
            {
                _calendarTabIndex = value;
                OnPropertyChanged(() => CalendarTabIndex);
            }
        }

        public int TimePickerTabIndex
        {
            get => _timePickerTabIndex;
            set
            {
                _timePickerTabIndex = value;
                OnPropertyChanged(() => TimePickerTabIndex);
            }
        }

        /// <summary>
        /// Hands focus from the time picker back to the calendar.
        /// </summary>
        public void ConfirmTimeSelection()
        {
            SetTimePickerFocus(false);
        }

        /// <summary>
        /// Returns a fresh list copied from the validator's latest messages, or an empty list when
        /// there is no validator. RevalidateDateTime raises its change after every run.
        /// </summary>
        public List<string> Error => _dateTimeValidator != null ? _dateTimeValidator.FailureMessages.ToList() : new List<string>();

        /// <summary>
        /// Called with the new value only when SelectedDateTime actually changes; it may be left
        /// null.
        /// </summary>
        public Action<DateTime?> SelectedDateUpdated { get; set; }

        public Action CalendarDoubleClicked { get; set; }

        public bool IsCalendarFocused
        {
            get => _isCalendarFocused;
            set
            {
                _isCalendarFocused = value;
                OnPropertyChanged(() => IsCalendarFocused);
            }
        }

        public bool IsTimePickerFocused
        {
            get => _isTimePickerFocused;
            set
            {
                _isTimePickerFocused = value;
                OnPropertyChanged(() => IsTimePickerFocused);
            }
        }

        

        public bool IsCalendarShowing
        {
            get => _isCalendarShowing;
            set
            {
                _isCalendarShowing = value;
                OnPropertyChanged(() => IsCalendarShowing);
            }
        }

        public bool UserNeedsToSetDate
        {
            get => _userNeedsToSetDate;
            set
            {
                _userNeedsToSetDate = value;
                OnPropertyChanged(() => UserNeedsToSetDate);

                // Raised on every set, even when the value did not change.
                UserNeedsToSetDateChanged?.Invoke();
            }
        }

        public event Action UserNeedsToSetDateChanged = () => { };

        public DateValidationResult RevalidateDateTime()
        {
            // With no validator, ValidationState and Error are left as they are and Valid is
            // returned.
            if (_dateTimeValidator == null)
            {
                return DateValidationResult.Valid;
            }

            // IsDeadline chooses the deadline rule set inside the validator. The result is stored
            // in ValidationState and also returned, so the close command and bindings act on the
            // same answer.
            ValidationState = _dateTimeValidator.ValidateDateTime(_selectedDateTime, IsDeadline);
            OnPropertyChanged(() => Error);
            return ValidationState;
        }

        public DateValidationResult ValidationState
        {
            get => _validationState;
            private set
            {
                _validationState = value;
                OnPropertyChanged(() => ValidationState);
            }
        }

        public bool CanClear
        {
            get => _canClear;
            set
            {
                _canClear = value;
                OnPropertyChanged(() => CanClear);

                _clearCalendar?.RaiseCanExecuteChanged();
            }
        }

        private void AdjustDay(int? days)
        {
            // A missing parameter is thrown rather than logged; only failures raised while
            // shifting and assigning the date are caught below.
            if (days == null)
                throw new InvalidOperationException("CommandParameter for AdjustDayCommand must be set.");

            try
            {
                // A shift past DateTime.MinValue or MaxValue throws. That exception, and any other
                // raised during the assignment, is reported as a warning through CalriNor, and the
                // date is left unchanged.
                SelectedDateTime = SelectedDateTime.AddDays(days.Value);
            }
            catch (Exception)
            {
                CalriNor.Warning("An issue occured while updating the calendar.");
            }
        }

        private void AdjustTime(int? minutes)
        {
            if (minutes == null)
                throw new InvalidOperationException("CommandParameter for AdjustTimeCommand must be set.");

            // The time goes through RoundToNearest with a span of the given minutes, and then the
            // same number of minutes is added. A negative parameter makes AddMinutes move the time
            // back.
            SelectedDateTime = SelectedDateTime.RoundToNearest(TimeSpan.FromMinutes(minutes.Value))
                .AddMinutes(minutes.Value);
        }

        private void SetTimePickerFocus(bool focused)
        {
            // The two flags are set as opposites, so this call never marks both the calendar and
            // the time picker as focused.
            IsCalendarFocused = !focused;
            IsTimePickerFocused = focused;
        }
    }
}
