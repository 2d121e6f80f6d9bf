/*
 * Passes clock reads and time-zone conversions straight to DateTime, giving the token cache a
 * clock supplied through IDateTimeWrapper.
 */
using System;

namespace TalraLio.Security.Identity.Client
{
	public class DateTimeWrapper : IDateTimeWrapper
	{
		public DateTime Now
		{
			get { return DateTime.Now; }
		}

		public DateTime UtcNow
		{
			get { return DateTime.UtcNow; }
		}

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
