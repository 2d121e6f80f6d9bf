/*
 * Prism pub-sub event whose payload carries one flag saying whether saving was requested.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Devices.Events
{
    public class DeviceDetectionClosedEvent : PubSubEvent<DeviceDetectionClosedEventArgs> { }

    public class DeviceDetectionClosedEventArgs
    {
        public bool SaveRequested { get; set; }
    }
}
