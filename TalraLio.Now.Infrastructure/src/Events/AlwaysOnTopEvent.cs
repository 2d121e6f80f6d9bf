/*
 * Prism pub/sub event whose payload is a single bool flag.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Infrastructure.Events
{
    public class AlwaysOnTopEvent : PubSubEvent<bool>
    {
    }
}
