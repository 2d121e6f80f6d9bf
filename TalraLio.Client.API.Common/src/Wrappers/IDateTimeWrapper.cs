/*
 * Gives the current local time and the current UTC time.
 */
using System;

namespace TalraLio.Client.API.Common.Wrappers
{
    public interface IDateTimeWrapper
    {
        DateTime Now { get; }
        DateTime UtcNow { get; }
    }
}
