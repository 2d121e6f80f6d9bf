/*
 * Checks shift hours per weekday: Validate returns one overall result, and GetInvalidDays lists
 * the days that fail.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Core
{
    public interface IShiftHourValidator
    {
        bool Validate(Dictionary<DayOfWeek, List<ShiftHour>> workHours);

        List<DayOfWeek> GetInvalidDays(Dictionary<DayOfWeek, List<ShiftHour>> shiftHours);
    }
}
