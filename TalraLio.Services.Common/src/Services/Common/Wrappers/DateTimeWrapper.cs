/*
 * Passes each clock read and time-zone conversion straight to DateTime, which gives
 * IDateTimeWrapper callers such as SecurityTokenConverter the real system clock.
 */
using System;

namespace TalraLio.Services.Common.Wrappers
{
	internal class DateTimeWrapper : IDateTimeWrapper
	{
		public DateTime Now => DateTime.Now;

        public DateTime Today => DateTime.Today;

        public DateTime UtcNow => DateTime.UtcNow;

        public DateTime ToLocalTime(DateTime dateTime)
        {
            return dateTime.ToLocalTime();
        }

        public DateTime ToUniversalTime(DateTime dateTime)
        {
            return dateTime.ToUniversalTime();
        }
    }
}
