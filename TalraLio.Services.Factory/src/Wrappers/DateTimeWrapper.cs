/*
 * Supplies the current UTC time through the IDateTimeWrapper interface.
 */
using System;

namespace TalraLio.Services.Factory.Wrappers
{
    public class DateTimeWrapper : IDateTimeWrapper
    {
        public DateTime UtcNow { get { return DateTime.UtcNow; } }
    }
}
