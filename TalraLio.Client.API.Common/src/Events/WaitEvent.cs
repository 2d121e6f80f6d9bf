/*
 * Adds Dispose and Reset over the wrapper base class, holding its own reference to the same handle
 * that the base waits on and signals.
 */
using System.Threading;
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.API.Common.Events
{
    /// <summary>
    /// Abstract wrapper for the AutoResetEvent and ManualResetEvent
    /// </summary>
    public abstract class WaitEvent : API.Common.Wrappers.WaitEvent
    {
        private readonly EventWaitHandle _event;

        protected WaitEvent(EventWaitHandle eventWaitHandle)
            : base(eventWaitHandle)
        {
            _event = eventWaitHandle;
        }

        /// <summary>
        /// Closes the handle that the base class also uses.
        /// </summary>
        public override void Dispose()
        {
            _event.Dispose();
        }

        public void Reset()
        {
            _event.Reset();
        }
    }
}
