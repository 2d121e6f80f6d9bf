/*
 * Base wrapper that exposes waiting on and signalling an EventWaitHandle through an interface,
 * while subclasses supply the handle and decide how it is disposed.
 */
using System;
using System.Threading;

namespace TalraLio.Client.API.Common.Wrappers
{
    public abstract class WaitEvent : IWaitEvent
    {
        private readonly EventWaitHandle _event;
        public abstract void Dispose();

        protected WaitEvent(EventWaitHandle eventWaitHandle)
        {
            _event = eventWaitHandle;
        }

        public bool WaitOne()
        {
            return _event.WaitOne();
        }

        /// <summary>
        /// Returns false if the timeout passes before the handle is signalled, and -1 waits
        /// indefinitely.
        /// </summary>
        public bool WaitOne(int millisecondsTimeout)
        {
            return _event.WaitOne(millisecondsTimeout);
        }

        public bool WaitOne(TimeSpan timeOut)
        {
            return _event.WaitOne(timeOut);
        }

        public void Set()
        {
            _event.Set();
        }
    }
}
