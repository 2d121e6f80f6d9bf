/*
 * Prism pub-sub event that DeviceManager publishes when every model in a change batch is
 * disconnected; it carries those models.
 */
using System.Collections.Generic;
using TalraLio.Client.Devices.Models;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Devices.Events
{
    public class DeviceRemovedEvent : PubSubEvent<DeviceRemovedEventArgs> { }

    public class DeviceRemovedEventArgs
    {
        public List<DeviceModel> Devices { get; set; }
    }
}
