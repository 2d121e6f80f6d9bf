/*
 * Designer view model for a date-and-time field that keeps its value in step with an injected date
 * picker. Opening the calendar pushes the field's current value into the picker. Dates the picker
 * selects flow back through CurrentValue, and closing the picker clears both the picker's and the
 * field's showing flags. Defaults come from parsing DefaultValue, and the wrapper's current time
 * is used when that text is empty or unparsable. A mouse-down command announces this field as the
 * selected one.
 */
using System;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Properties;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Commands;
using System.Globalization;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public class DateTimeSelectionFieldDesignerViewModel : SingleItemFieldViewModel<DateTime>
    {
        private readonly IDatePickerViewModel _dataPickerViewModel;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly CultureInfo _currentCulture = CultureInfo.CurrentCulture;
        private bool _isShowingCalendar;

        private readonly IEventAggregator _eventAggregator;
        private bool _fieldHoverTriggerData;

        public DateTimeSelectionFieldDesignerViewModel(IDataProvider dataProvider,
            IDatePickerViewModel dataPickerViewModel,
            IDateTimeWrapper dateTimeWrapper, 
            IEventAggregator eventAggregator)
            : base(dataProvider)
        {
            if (dataPickerViewModel == null) throw new ArgumentNullException(Resources.dataPickerViewModel);

            _eventAggregator = eventAggregator;
            _dataPickerViewModel = dataPickerViewModel;
            _dateTimeWrapper = dateTimeWrapper;
            // Handlers are attached once for the life of this view model, and the picker drives
            // value changes and calendar closing through them.
            _dataPickerViewModel.SelectedDateUpdated += OnSelectedDateUpdated;
            _dataPickerViewModel.CalendarClosed += OnDatePickerClosed;
        }

        private void OnSelectedDateUpdated(DateTime? date)
        {
            // A null date from the picker is ignored, so the field keeps its previous value; a
            // real date goes through the CurrentValue setter, which marks the field dirty and
            // pending.
            if (date != null) CurrentValue = date.Value;
        }

        private void OnDatePickerClosed()
        {
            _dataPickerViewModel.IsCalendarShowing = false;
            IsShowingCalendar = false;
        }

        public IDatePickerViewModel DatePicker
        {
            get { return _dataPickerViewModel; }
        }

        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
        }

        /// <summary>
        /// Writes the backing field directly, so no change notification, dirty flag or pending
        /// change results.
        /// </summary>
        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            if (string.IsNullOrEmpty(DefaultValue))
            {
                _currentValue = _dateTimeWrapper.Now;
                return;
            }
            
            
            try
            {
                // Convert.ChangeType parses the string with the current culture, and text it
                // cannot read falls back to the current time.
                _currentValue = (DateTime)Convert.ChangeType(DefaultValue, typeof(DateTime));
            }
            catch(FormatException)
            {
                //string passed from the server is probably not a 'DateTime.Parse' able representation.
                _currentValue = _dateTimeWrapper.Now;
            }
            
        }

        public bool IsShowingCalendar
        {
            get { return _isShowingCalendar; }
            set
            {
                _isShowingCalendar = value;
                // Only opening the calendar syncs the picker, so it starts on the field's date
                // rather than on its own last selection.
                if(value)
                    _dataPickerViewModel.SelectedDateTime = CurrentValue;
                OnPropertyChanged(() => IsShowingCalendar);
            }
        }


        public override string CustomProfilingFieldValue
        {
            get
            {
                // Formatted with the invariant culture, so the profiling value does not vary with
                // the user's locale.
                return CurrentValue.ToString(Resources.YearMonthDate, CultureInfo.InvariantCulture);
            }
        }

        public bool FieldHoverTriggerData
        {
            get { return _fieldHoverTriggerData; }
            set
            {
                _fieldHoverTriggerData = value;
                OnPropertyChanged(() => FieldHoverTriggerData);
            }
        }

        private ICommand _mouseDownCommand;
        /// <summary>
        /// Mouse down on fields.
        /// </summary>
        public ICommand MouseDownCommand => _mouseDownCommand ?? (_mouseDownCommand = new DelegateCommand(MouseDown));

        private void MouseDown()
        {
            UnityHelper.FormField = this;
            _eventAggregator.GetEvent<FormFieldEvent>().Publish(new FormFieldEventArgs(this));
        }
    }
}
