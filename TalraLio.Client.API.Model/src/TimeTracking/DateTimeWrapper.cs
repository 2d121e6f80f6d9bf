/*
 * Default IDateTimeWrapper, returning the machine's current local time.
 */
using System;

namespace TalraLio.Client.API.Model.TimeTracking
{
	internal class DateTimeWrapper : IDateTimeWrapper
	{
		public DateTime Now
		{
			get
			{
				return DateTime.Now;
			}
		}
	}
}
