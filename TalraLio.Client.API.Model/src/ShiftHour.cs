/*
 * Gives one weekday's start and end times for the shift group whose Guid is held in ShiftGroupId.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class ShiftHour
    {
        public long Id { get; set; }
        public DayOfWeek DayOfTheWeek { get; set; }
        public Guid ShiftGroupId { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
    }
}
