using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// The public surface of <see cref="ThreadWrapper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IThreadWrapper
    {
        event EventHandler Process;
        TimeSpan ProcessInterval { get; set; }
        void Start();
        void Stop();
        void Set();
    }
}
