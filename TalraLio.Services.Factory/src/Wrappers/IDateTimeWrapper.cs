/*
 * Supplies the current UTC time through an interface instead of reading DateTime.UtcNow directly.
 */
using System;

namespace TalraLio.Services.Factory.Wrappers
{
    public interface IDateTimeWrapper
    {
        DateTime UtcNow { get; }
    }
}
