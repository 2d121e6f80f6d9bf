/*
 * Date field whose value can be empty, kept in step with a date picker view model. Picker events
 * flow in: a selected date becomes CurrentValue, closing the picker hides the calendar, and
 * clearing it sets null and hides it. The value's text form is the invariant "yyyy/MM/dd HH:mm",
 * and writes under the name "CurrentValue" are parsed back and reported through DateUpdated.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Forms.ViewModels
{
    public class NullableDateSelectionViewModel : SingleItemFieldViewModel<DateTime?>, INullableDateSelectionViewModel
    {
        private readonly IDatePickerViewModel _datePickerViewModel;
        /// <summary>
        /// Culture captured once at construction and exposed to the view; later changes to the
        /// thread culture do not affect it.
        /// </summary>
        private readonly CultureInfo _currentCulture = CultureInfo.CurrentCulture;
        private bool _isShowingCalendar;
        private DelegateCommand _clearCalendarCommand;

        private string _nullText;
        public Action<DateTime?> DateUpdated { get; set; }

        /// <summary>
        /// Wires the picker's events and allows clearing; the field name "CurrentValue" is what
        /// GetInitialValue reads and what OnPropertyValueChanged reports on.
        /// </summary>
        public NullableDateSelectionViewModel(IDataProvider dataProvider, IDatePickerViewModel datePickerViewModel, IDateTimeWrapper dateTimeWrapper) 
            : base(dataProvider)
        {
            _datePickerViewModel = datePickerViewModel;
            _datePickerViewModel.SelectedDateUpdated += OnSelectedDateUpdated;
            _datePickerViewModel.CalendarClosed += OnDatePickerClosed;
            _datePickerViewModel.CalendarCleared += ClearCalendar;
            _datePickerViewModel.CanClear = true;

            CustomProfilingFieldName = "CurrentValue";
        }

        private void OnDatePickerClosed()
        {
            CloseCalendar();
        }

        /// <summary>
        /// Hides the picker and resets this view's calendar flag together so the two stay in step.
        /// </summary>
        private void CloseCalendar()
        {
            _datePickerViewModel.IsCalendarShowing = false;
            IsShowingCalendar = false;
        }

        /// <summary>
        /// Raised when SelectedDate is changed by the Model.
        /// Updates the View
        /// </summary>
        private void OnSelectedDateUpdated(DateTime? date)
        {
            CurrentValue = date;
        }

        /// <summary>
        /// The command is created on first read and reused after that.
        /// </summary>
        public ICommand ClearCalendarCommand
        {
            get { return _clearCalendarCommand ?? (_clearCalendarCommand = new DelegateCommand(ClearCalendar)); }
        }

        /// <summary>
        /// Sets the value to null before closing, so the date is removed rather than just hidden.
        /// </summary>
        private void ClearCalendar()
        {
            CurrentValue = null;
            CloseCalendar();
        }

        public IDatePickerViewModel DatePicker
        {
            get { return _datePickerViewModel; }
        }

        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
        }

        public bool IsShowingCalendar
        {
            get { return _isShowingCalendar; }
            // Opening allows clearing and loads any current date into the picker; with no date the
            // picker keeps its previous selection. Closing disables clearing.
            set
            {
                _isShowingCalendar = value;

                if (value)
                {
                    _datePickerViewModel.CanClear = true;

                    if (CurrentValue.HasValue)
                    {
                        _datePickerViewModel.SelectedDateTime = CurrentValue.Value;
                    }
                }
                else
                {
                    _datePickerViewModel.CanClear = false;
                }

                OnPropertyChanged(() => IsShowingCalendar);
            }
        }

        public override string CustomProfilingFieldValue
        {
            // Formats with the invariant culture so the text is the same for every user culture;
            // null gives an empty string, which GetInitialValue turns back into null.
            get { return CurrentValue.HasValue ? CurrentValue.Value.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture) : string.Empty; }
        }

        public string NullText
        {
            get { return _nullText; }
            set
            {
                _nullText = value;
                OnPropertyChanged(() => NullText);
            }
        }

        /// <summary>
        /// Clears the dirty flag before the base class resets its own state.
        /// </summary>
        public override void AcceptPendingChanges()
        {
            _isDirty = false;
            base.AcceptPendingChanges();
        }

        protected override void OnPropertyValueChanged(string name, string value, Guid id)
        {
            base.OnPropertyValueChanged(name, value, id);

            // Only writes under "CurrentValue" are reported through DateUpdated. An empty or null
            // value is passed on as a null date. Other text is parsed with the invariant culture.
            if (name == "CurrentValue")
            {
                // Text that DateTime.Parse cannot read throws a FormatException, and it does so
                // after the base handlers have already run.
                DateTime? dateTime = string.IsNullOrEmpty(value) ? (DateTime?) null : DateTime.Parse(value, CultureInfo.InvariantCulture);
                DateUpdated?.Invoke(dateTime);
            }
        }
    }
}
