/*
 * Each member forwards to DateTime and keeps no state of its own.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    /// <summary>
    /// IDateTimeWrapper over the system clock.
    /// </summary>
    public class DateTimeWrapper : IDateTimeWrapper
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;

        public DateTime ToLocalTime(DateTime dateTime)
        {
            // DateTime.ToLocalTime treats an Unspecified kind as UTC and returns a Local value
            // unchanged.
            return dateTime.ToLocalTime();
        }

        public DateTime ToUniversalTime(DateTime dateTime)
        {
            // ToUniversalTime treats an Unspecified kind as local time and returns a Utc value
            // unchanged.
            return dateTime.ToUniversalTime();
        }
    }
}
