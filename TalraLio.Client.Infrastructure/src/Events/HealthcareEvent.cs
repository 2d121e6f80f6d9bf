/*
 * Prism event named HealthcareEvent whose payload, HealthcareToggleEventArgs, carries a single
 * get-only ToggledOn flag set at construction.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class HealthcareToggleEventArgs
    {
        public bool ToggledOn {
            get;
        }

        public HealthcareToggleEventArgs(bool toggledOn)
        {
            ToggledOn = toggledOn;
        }
    }
    public class HealthcareEvent : PubSubEvent<HealthcareToggleEventArgs>
    {

    }
}
