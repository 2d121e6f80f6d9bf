/*
 * Prism pub-sub event whose payload records a sender object, fixed at construction and not
 * null-checked.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class LogoutEvent : PubSubEvent<LogoutEventArgs>
    {
    }

    public class LogoutEventArgs
    {
        public object Sender { get; private set; }

        public LogoutEventArgs(object sender)
        {
            Sender = sender;
        }
    }
}
