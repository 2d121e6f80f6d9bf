using System;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// The public surface of <see cref="TimeZoneWrapper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ITimeZoneWrapper
    {
        IBHTimeZone CurrentTimeZone { get; }
    }
}
