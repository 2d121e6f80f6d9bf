using System;

namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// The profiling source id that the first add-in fixed for the session.
    /// </summary>
    public interface IAddInSource
    {
        Guid? ProfilingSourceId { get; }
    }

    /// <summary>
    /// Sets the profiling source id once per session.
    /// </summary>
    public interface IAddInSourceManager
    {
        void SetProfilingSourceId(Guid? sourceId);
    }
}
