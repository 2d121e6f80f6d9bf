/*
 * Exposes the current UTC time behind an interface, so the clock that Operation uses can be
 * substituted.
 */
namespace TalraLio.Client.API.Telemetry
{
    using System;

    public interface IDateTimeOffsetWrapper
    {
        DateTimeOffset UtcNow { get; }
    }

    public class DateTimeOffsetWrapper : IDateTimeOffsetWrapper
    {
        public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
    }
}
