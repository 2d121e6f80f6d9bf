/*
 * A disposable signal that threads wait on, optionally with a timeout.
 */
using System;

namespace TalraLio.Client.API.Common.Wrappers
{
    public interface IWaitEvent : IDisposable
    {
        bool WaitOne();
        bool WaitOne(int millisecondsTimeout);
        bool WaitOne(TimeSpan timeOut);
        void Set();
    }
}
