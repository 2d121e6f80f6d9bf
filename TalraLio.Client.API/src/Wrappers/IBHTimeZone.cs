using System;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// The public surface of <see cref="BHTimeZone"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IBHTimeZone
    {
        TimeSpan GetUtcOffset(DateTime time);
    }
}
