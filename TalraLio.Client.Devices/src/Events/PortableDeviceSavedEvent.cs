/*
 * Prism pub-sub event with an empty payload, so subscribers learn only that it happened.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Devices.Events
{
    public class PortableDeviceSavedEvent : PubSubEvent<PortableDeviceSavedEventArgs> { }

    public class PortableDeviceSavedEventArgs
    {
    }
}
