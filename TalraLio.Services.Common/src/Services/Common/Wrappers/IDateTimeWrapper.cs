/*
 * Puts reads of the current time and local/UTC conversion behind an interface, so another
 * implementation can supply them.
 */
using System;

namespace TalraLio.Services.Common.Wrappers
{
    public interface IDateTimeWrapper
    {
        DateTime Now { get; }
        DateTime Today { get; }
        DateTime UtcNow { get; }

        DateTime ToLocalTime(DateTime dateTime);
        DateTime ToUniversalTime(DateTime dateTime);
    }
}
