/*
 * Date field for a requested deadline. When the calendar opens with no date chosen, it preselects
 * a suggested date from EffortEstimate and the current time supplied by the date-time wrapper.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class RequestedDeadlineSelectionViewModel : NullableDateSelectionViewModel, Interfaces.IRequestedDeadlineSelectionViewModel
    {
        private readonly IDateTimeWrapper _dateTimeWrapper;
        /// <summary>
        /// Padding applied to the estimate: a 2-hour effort suggests a deadline 2.4 hours, that is
        /// 2h24m, after now.
        /// </summary>
        private const double EffortMultiplier = 1.2;
        /// <summary>
        /// Minutes ahead of now used when EffortEstimate is zero.
        /// </summary>
        private const int DefaultDueByWithNoEffort = 60;

        public RequestedDeadlineSelectionViewModel(IDataProvider dataProvider, IDatePickerViewModel datePickerViewModel, IDateTimeWrapper dateTimeWrapper)
            : base(dataProvider, datePickerViewModel, dateTimeWrapper)
        {
            _dateTimeWrapper = dateTimeWrapper;

            EffortEstimate = TimeSpan.Zero;
        }

        public TimeSpan EffortEstimate { get; set; }

        /// <summary>
        /// Declared with new, so the preselection runs only when the property is set through this
        /// type; a reference of the base type reaches the base property directly.
        /// </summary>
        public new bool IsShowingCalendar
        {
            get
            {
                return base.IsShowingCalendar;

            }
            set
            {
                if (value)
                {
                    // If we do not have a current date to display then select one.
                    if (CurrentValue == null)
                    {
                        // A suggestion is filled in only when opening and only when nothing is
                        // chosen, so an existing date is never overwritten.
                        DatePicker.SelectedDateTime = EffortEstimate == TimeSpan.Zero ?
                            _dateTimeWrapper.Now.AddMinutes(DefaultDueByWithNoEffort)
                            : _dateTimeWrapper.Now.Add(TimeSpan.FromTicks((long)(EffortEstimate.Ticks * EffortMultiplier)));
                    }
                }

                base.IsShowingCalendar = value;
            }
        }
    }

}
