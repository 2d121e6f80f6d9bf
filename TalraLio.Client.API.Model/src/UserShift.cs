/*
 * A user's working hours keyed by day of week, with a version and a flag for inheritance from the
 * department.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model
{
    public class UserShift
    {
        public bool IsInheritedFromDepartment { get; set; }

        public Guid Id { get; set; }

        public int Version { get; set; }

        public Dictionary<DayOfWeek, ShiftHour> ShiftHours { get; set; }
    }
}
