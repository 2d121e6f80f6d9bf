/*
 * Code-behind for the date picker view. It moves keyboard focus into the calendar each time the
 * calendar becomes visible, and lazily takes its view model from DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using DevExpress.Xpf.Editors.Popups.Calendar;

namespace TalraLio.Client.Common.UI.DatePicker.View
{
    /// <summary>
    /// Interaction logic for DatePickerView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DatePickerView : IDatePickerView
    {
        private IDatePickerViewModel _viewModel;

        public DatePickerView()
        {
            InitializeComponent();

            DateEditCalendar.IsVisibleChanged += DateEditCalendarOnIsVisibleChanged;
        }

        private void DateEditCalendarOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Only the change to visible acts; hiding the calendar leaves focus untouched.
            if((bool)dependencyPropertyChangedEventArgs.NewValue)
            {
                if (sender is DateEditCalendar dateEditCalendar)
                {
                    dateEditCalendar.Focus();
                }
            }
        }

        public void InitializeViewModel()
        {
            // If DataContext is not yet an IDatePickerViewModel, the field stays null and the next
            // call tries again. Once set, later DataContext changes are not picked up.
            if (_viewModel == null)
            {
                _viewModel = DataContext as IDatePickerViewModel;
            }
        }

        /// <summary>
        /// A key press in the time picker only makes sure the view model reference has been
        /// captured.
        /// </summary>
        private void TimePickerOnKeyDown(object sender, KeyEventArgs e)
        {
            InitializeViewModel();
        }
    }
}
