/*
 * Type exposes T to the caller, and Handle casts the message to T before calling HandleImpl; a
 * message of another type throws InvalidCastException.
 */
using TalraLio;
using Newtonsoft.Json;
using System;

namespace TalraLio.Shared.WebBrowserControl
{
    public abstract class WebMessageHandlerBase<T> : IWebMessageHandler
    {
        public abstract string EventName { get; }

        protected abstract void HandleImpl(T message);

        public virtual Type Type => typeof(T);

        public virtual void Handle(object message)
        {
            this.HandleImpl((T)message);
        }
    }
}
