/*
 * Prism event whose payload is a bare bool, with no wrapper args class.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class UseForCorrectionChangedEvent : PubSubEvent<bool>
    {
    }
}
