/*
 * Keyboard-driven date-time picker control whose template supplies a calendar part and a
 * time-entry part. OnApplyTemplate finds both parts, hooks key handlers that move focus between
 * them, and installs the day and time adjustment commands, which both rewrite SelectedDate. Time
 * adjustment first snaps the value to a multiple of the step through the rounding helpers.
 * ApplyFocus puts focus back on the calendar once the dispatcher is idle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Popups.Calendar;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Common.UI.DatePicker.Controls
{
    [ExcludeFromCodeCoverage]
    [TemplatePart(Name = "PART_Calendar", Type = typeof(DateEditCalendar))]
    [TemplatePart(Name = "PART_TimePicker", Type = typeof(TextEdit))]
    public class DueByDatePicker : Control, IFocusResponder
    {
        /// <summary>
        /// This class stores DoubleClickedCommand, ConfirmTimeSelectionCommand and
        /// ConfirmDateSelectionCommand but never sets or invokes them itself.
        /// </summary>
        public static readonly DependencyProperty DoubleClickedCommandProperty = DependencyProperty.Register("DoubleClickedCommand", typeof (ICommand), typeof (DueByDatePicker), new PropertyMetadata(null));

        public static readonly DependencyProperty ConfirmTimeSelectionCommandProperty = DependencyProperty.Register("ConfirmTimeSelectionCommand", typeof(ICommand), typeof(DueByDatePicker), new PropertyMetadata(null));

        public static readonly DependencyProperty ConfirmDateSelectionCommandProperty = DependencyProperty.Register("ConfirmDateSelectionCommand", typeof(ICommand), typeof(DueByDatePicker), new PropertyMetadata(null));

        public static readonly DependencyProperty AdjustDayCommandProperty = DependencyProperty.Register("AdjustDayCommand", typeof(ICommand), typeof(DueByDatePicker), new PropertyMetadata(null));

        public static readonly DependencyProperty AdjustTimeCommandProperty = DependencyProperty.Register("AdjustTimeCommand", typeof(ICommand), typeof(DueByDatePicker), new PropertyMetadata(null));

        /// <summary>
        /// MinValue and MaxValue are only held here; the adjustment commands do not clamp
        /// SelectedDate to them.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(DateTime?), typeof(DueByDatePicker), new PropertyMetadata(null));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(DateTime?), typeof(DueByDatePicker), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register("SelectedDate", typeof(DateTime?), typeof(DueByDatePicker), new PropertyMetadata(null));

        private DateEditCalendar _calendar;
        private TextEdit _timePicker;

        /// <summary>
        /// Points the control at its own default Style, which must provide the template parts read
        /// in OnApplyTemplate.
        /// </summary>
        static DueByDatePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DueByDatePicker), new FrameworkPropertyMetadata(typeof(DueByDatePicker)));
        }

        /// <summary>
        /// Runs on every template application; the two adjustment commands are replaced each time,
        /// overwriting any value set on those properties beforehand.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _calendar = GetTemplateChild("PART_Calendar") as DateEditCalendar;
            if (_calendar != null)
            {
                _calendar.KeyDown += CalendarOnKeyDown;
                // The calendar takes focus as soon as the template is applied.
                _calendar.Focus();
            }

            _timePicker = GetTemplateChild("PART_TimePicker") as TextEdit;
            if (_timePicker != null)
            {
                _timePicker.KeyDown += TimePickerOnKeyDown;
            }

            AdjustDayCommand = new DelegateCommand<int?>(AdjustDay);
            AdjustTimeCommand = new DelegateCommand<int?>(AdjustTime);
        }

        /// <summary>
        /// Enter or Tab without Shift jumps to the time picker, and Shift+Tab moves focus out of
        /// the control backwards; Shift+Enter is left unhandled.
        /// </summary>
        private void CalendarOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                {
                    _timePicker.Focus();
                    // Marking the key handled keeps the calendar and default tab navigation from
                    // also acting on it.
                    e.Handled = true;
                    return;
                }
            }

            if (e.Key == Key.Tab)
            {
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Only Shift+Tab is intercepted, returning to the calendar; a plain Tab uses normal focus
        /// navigation.
        /// </summary>
        private void TimePickerOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    _calendar.Focus();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A null date or null parameter leaves SelectedDate unchanged; otherwise the time of day
        /// is kept, e.g. -1 moves back one day at the same hour.
        /// </summary>
        private void AdjustDay(int? days)
        {
            if (SelectedDate != null && days != null)
                SelectedDate = SelectedDate.Value.AddDays(days.Value);
        }

        /// <summary>
        /// Snaps to the nearest multiple of the step, then adds the step; minutes must be non-zero
        /// because it is the rounding divisor. With 15, 10:07 snaps down to 10:00 and becomes
        /// 10:15, while 10:08 snaps up to 10:15 and becomes 10:30. With -15 the rounding lands on
        /// the multiple at or below, so 10:07 gives 9:45.
        /// </summary>
        private void AdjustTime(int? minutes)
        {
            if (SelectedDate != null && minutes != null)
                SelectedDate = RoundToNearest(SelectedDate.Value, TimeSpan.FromMinutes(minutes.Value)).AddMinutes(minutes.Value);
        }

        /// <summary>
        /// The remainder is taken on ticks counted from DateTime.MinValue, which matches clock time
        /// when the step divides a day evenly. An exact half rounds down because the test is
        /// strictly greater.
        /// </summary>
        private static DateTime RoundToNearest(DateTime dt, TimeSpan d)
        {
            var delta = dt.Ticks % d.Ticks;
            bool roundUp = delta > d.Ticks / 2;
            return roundUp ? RoundUp(dt, d) : RoundDown(dt, d);
        }

        private static DateTime RoundUp(DateTime dt, TimeSpan d)
        {
            // The outer modulo turns a full step into zero, so an already aligned value stays
            // unchanged; Kind is carried over to the new value.
            var delta = (d.Ticks - (dt.Ticks % d.Ticks)) % d.Ticks;
            return new DateTime(dt.Ticks + delta, dt.Kind);
        }

        private static DateTime RoundDown(DateTime dt, TimeSpan d)
        {
            var delta = dt.Ticks % d.Ticks;
            return new DateTime(dt.Ticks - delta, dt.Kind);
        }

        public ICommand DoubleClickedCommand
        {
            get { return (ICommand)GetValue(DoubleClickedCommandProperty); }
            set { SetValue(DoubleClickedCommandProperty, value); }
        }

        public ICommand ConfirmTimeSelectionCommand
        {
            get { return (ICommand)GetValue(ConfirmTimeSelectionCommandProperty); }
            set { SetValue(ConfirmTimeSelectionCommandProperty, value); }
        }

        public ICommand ConfirmDateSelectionCommand
        {
            get { return (ICommand)GetValue(ConfirmDateSelectionCommandProperty); }
            set { SetValue(ConfirmDateSelectionCommandProperty, value); }
        }

        public ICommand AdjustDayCommand
        {
            get { return (ICommand)GetValue(AdjustDayCommandProperty); }
            set { SetValue(AdjustDayCommandProperty, value); }
        }

        public ICommand AdjustTimeCommand
        {
            get { return (ICommand)GetValue(AdjustTimeCommandProperty); }
            set { SetValue(AdjustTimeCommandProperty, value); }
        }

        public DateTime? MinValue
        {
            get { return (DateTime?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public DateTime? MaxValue
        {
            get { return (DateTime?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Deferred to ContextIdle so it runs after pending layout and input work; it does nothing
        /// if the template supplied no calendar.
        /// </summary>
        public void ApplyFocus()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                if (_calendar != null)
                {
                    _calendar.Focus();
                    Keyboard.Focus(_calendar);
                }
            }));
        }
    }
}
