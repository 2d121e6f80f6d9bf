using System;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// The public surface of <see cref="DateTimeOffsetWrapper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IDateTimeOffsetWrapper
    {
        DateTimeOffset Now { get; }
        DateTimeOffset UtcNow { get; }
    }
}
