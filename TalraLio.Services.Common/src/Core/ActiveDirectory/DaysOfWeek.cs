/*
 * Bit flags for days of the week, so that several days combine in one value through bitwise OR and
 * are tested with HasFlag.
 */
using System;

namespace TalraLio.Core.ActiveDirectory
{
    [Flags]
    public enum DaysOfWeek
    {
        None = 0,
        Monday = (1 << 0),
        Tuesday = (1 << 1),
        Wednesday = (1 << 2),
        Thursday = (1 << 3),
        Friday = (1 << 4),
        Weekdays = Monday | Tuesday | Wednesday | Thursday | Friday,
        Saturday = (1 << 5),
        Sunday = (1 << 6),
        Weekend = Saturday | Sunday,
        /// <summary>
        /// All is 127: Weekdays (1+2+4+8+16 = 31) plus Weekend (32+64 = 96).
        /// </summary>
        All = Weekdays | Weekend
    }
}
