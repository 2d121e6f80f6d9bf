/*
 * Prism event whose payload carries one IsOpened flag, set in the constructor and read-only from
 * then on.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class HealthcareAmbientOpenedEventArgs
    {
        public bool IsOpened
        {
            get;
        }

        public HealthcareAmbientOpenedEventArgs(bool isOpened)
        {
            IsOpened = isOpened;
        }
    }
    public class HealthcareAmbientOpenedEvent : PubSubEvent<HealthcareAmbientOpenedEventArgs>
    {
    }
}
