/*
 * Checks shift hours per weekday: a day is valid only when its list is non-null and every shift
 * starts strictly before it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Core
{
    public class ShiftHourValidator : IShiftHourValidator
    {
        public bool Validate(Dictionary<DayOfWeek, List<ShiftHour>> shiftHours)
        {
            var valid = true;
            // A null dictionary counts as valid here, but GetInvalidDays has no such guard and
            // needs a non-null dictionary; equal start and end times make a day invalid.
            if (shiftHours != null)
                valid = shiftHours.All(x => x.Value != null && x.Value.All(y => y.StartTime < y.EndTime));
            return valid;
        }

        public List<DayOfWeek> GetInvalidDays(Dictionary<DayOfWeek, List<ShiftHour>> shiftHours)
        {
            return shiftHours.Where(x => x.Value == null || x.Value.Any(y => y.StartTime >= y.EndTime))
                .Select(x => x.Key).ToList();
        }
    }
}
