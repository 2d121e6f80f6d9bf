using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Contains the arguments for the shutdown event
    /// </summary>
    public class ShutdownEventArgs
    {
        /// <summary>
        /// This overload leaves Logout false, giving a plain shutdown with no logout.
        /// </summary>
        public ShutdownEventArgs(object sender)
        {
            Sender = sender;
        }

        public ShutdownEventArgs(object sender, bool logout)
        {
            Sender = sender;
            Logout = logout;
        }

        /// <summary>
        /// Sender identifies the publisher; both values are read-only after construction.
        /// </summary>
        public object Sender { get; private set; }
        public bool Logout { get; private set; }
    }

    /// <summary>
    /// An event <see cref="PubSubEvent{ShutdownEventArgs}"/> which is broadcast by all Client Applications prior to their shutdown
    /// </summary>
    public class ShutdownEvent : PubSubEvent<ShutdownEventArgs>
    {
    }
}
