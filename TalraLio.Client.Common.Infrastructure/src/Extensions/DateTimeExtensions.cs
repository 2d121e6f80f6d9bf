/*
 * Rounds a DateTime to the nearest multiple of a TimeSpan, keeping its Kind, and derives a default
 * due-by time from that.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Extensions
{
    public static class DateTimeExtensions
    {
        public static DateTime GetDefaultDueBy(this DateTime dt)
        {
            // Example: 10:08 rounds to 10:15, so the due-by time is 11:15.
            DateTime roundedTime = dt.RoundToNearest(TimeSpan.FromMinutes(15));
            return roundedTime.AddMinutes(60);
        }
        public static DateTime RoundToNearest(this DateTime dt, TimeSpan d)
        {
            var delta = dt.Ticks % d.Ticks;
            // An exact halfway point rounds down: with 15-minute steps, 10:07:30 has a delta of
            // 7:30, which is not above half, giving 10:00.
            bool roundUp = delta > d.Ticks / 2;
            return roundUp ? RoundUp(dt, d) : RoundDown(dt, d);
        }

        static DateTime RoundUp(DateTime dt, TimeSpan d)
        {
            var delta = (d.Ticks - (dt.Ticks % d.Ticks)) % d.Ticks;
            return new DateTime(dt.Ticks + delta, dt.Kind);
        }

        static DateTime RoundDown(DateTime dt, TimeSpan d)
        {
            var delta = dt.Ticks % d.Ticks;
            return new DateTime(dt.Ticks - delta, dt.Kind);
        }
    }
}
