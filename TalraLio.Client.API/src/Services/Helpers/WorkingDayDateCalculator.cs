using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.API.Services.Helpers
{
    /// <summary>
    /// Calculates the retention expiration date for given TimeSpan based certain considerations
    /// </summary>
    /// <remarks>
    /// Implementation notes:
    /// - Incorporates the retention span net off any unexpired working hours for the current day
    /// - Excludes days which are reflected in the list GetExcludedRetentionDays (i.e. excluding weekends)
    /// </remarks>
    internal class WorkingDayDateCalculator : IWorkingDayDateCalculator
    {
        private static readonly TimeSpan OneDay = TimeSpan.FromDays(1);
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public WorkingDayDateCalculator(IDateTimeWrapper dateTimeWrapper)
        {
            _dateTimeWrapper = dateTimeWrapper;
        }

        /// <summary>
        /// Walks back from now one day at a time. Excluded days add their full length to the offset
        /// without using up any of the span. E.g. Monday 10:00 with a one-day span: 10 hours from
        /// Monday, 48 hours for the weekend, then 14 hours from Friday. The result is Friday 10:00.
        /// </summary>
        public DateTime GetRetentionExpirationDate(TimeSpan retentionSpan)
        {
            var includedDayNames = GetExcludedRetentionDays();
            var now = _dateTimeWrapper.Now;

            var nonWorkingHours = new TimeSpan(0);
            var timeLeftInRetentionSpan = retentionSpan;

            // Iterate through days backwards for timespan
            var retentionDay = now.DayOfWeek;
            // Only the first step covers the part of today already elapsed. Every later step
            // covers a full day.
            var partialDayHours = now.TimeOfDay;

            // Ends only if some day is not excluded. The check in GetExcludedRetentionDays ensures
            // at least one such day exists.
            while (timeLeftInRetentionSpan > TimeSpan.Zero)
            {
                if (!includedDayNames.Contains(retentionDay))
                {
                    //If we are dealing with a partial day in the current retention span then just take this period off
                    if (partialDayHours > timeLeftInRetentionSpan)
                    {
                        partialDayHours = timeLeftInRetentionSpan;
                    }

                    timeLeftInRetentionSpan -= partialDayHours;
                }

                nonWorkingHours += partialDayHours;
                partialDayHours = OneDay;
                retentionDay = GetPreviousDayOfWeek(retentionDay);
            }

            // The offset is subtracted from the wrapper's Now, and the result is returned in UTC.
            return now.Subtract(nonWorkingHours).ToUniversalTime();
        }

        /// <summary>
        /// Gets the day of the week occuring before current
        /// </summary>
        /// <param name="dayOfWeek"></param>
        /// <returns></returns>
        private static DayOfWeek GetPreviousDayOfWeek(DayOfWeek dayOfWeek)
        {
            // Sunday is the lowest DayOfWeek value, so it wraps to Saturday. Every other day is
            // decremented.
            return (dayOfWeek == DayOfWeek.Sunday) ? DayOfWeek.Saturday : (dayOfWeek - 1);
        }

        /// <summary>
        /// Returns the non working days which are left out of the retention span calculation
        /// </summary>
        /// <returns></returns>
        private List<DayOfWeek> GetExcludedRetentionDays()
        {
            var nonWorkingDays = new List<DayOfWeek>
                {
                    DayOfWeek.Saturday,
                    DayOfWeek.Sunday
                };

            // We cannot use all days of the week in the retention span calculation for a given DateTime object
            if (nonWorkingDays.Distinct().Count() >= 7)
            {
                throw new ApplicationException("No working days specified");
            }

            return nonWorkingDays;
        }
    }
}
