/*
 * Tracks whether the recorder has initialized by setting a wait event when
 * RecorderInitializedEvent is published, and lets callers poll or block on that event. The
 * subscription is made in the constructor, so a publish that happens before this manager exists is
 * not seen.
 */
using System;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Infrastructure.Events;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Services.Workers
{
    public interface ISessionManager
    {
        bool IsLoggedOn();
        bool WaitForLogon(TimeSpan timeOut);
    }

    public class SessionManager : ISessionManager
    {
        private readonly IWaitEvent _waitEvent;

        public SessionManager(IEventAggregator eventAggregator, IWaitEvent waitEvent)
        {
            if (eventAggregator == null) { throw new ArgumentNullException("eventAggregator"); }
            if (waitEvent == null) { throw new ArgumentNullException("waitEvent"); }

            _waitEvent = waitEvent;

            eventAggregator.GetEvent<RecorderInitializedEvent>().Subscribe(OnLoggedOn);
        }

        public bool IsLoggedOn()
        {
            // A zero timeout polls the event without blocking.
            return _waitEvent.WaitOne(0);
        }

        public bool WaitForLogon(TimeSpan timeOut)
        {
            // Returns false if the timeout passes before the event is set.
            return _waitEvent.WaitOne(timeOut);
        }

        private void OnLoggedOn(RecorderInitializedEventArgs args)
        {
            _waitEvent.Set();
        }
    }
}
