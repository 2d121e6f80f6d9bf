/*
 * Prism pub/sub event whose args carry no data, so the publish itself is the whole message.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Infrastructure.Events
{
    public class ReturnToCenterEventArgs
    {
        public ReturnToCenterEventArgs()
        {
        }
    }

    public class ReturnToCenterEvent : PubSubEvent<ReturnToCenterEventArgs>
    {
    }
}
