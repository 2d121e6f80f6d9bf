/*
 * Declares the empty RefreshEventArgs payload and RefreshEvent, which carries it as a data-free
 * signal.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class RefreshEventArgs
    {
        public RefreshEventArgs()
        {
        }
    }

    public class RefreshEvent : PubSubEvent<RefreshEventArgs>
    {
    }
}
