using System;
using System.Collections.Generic;

namespace TalraLio.Devices.Shared
{
    /// <summary>
    /// A HID control device driver that serves several device models (foot pedals, hand controls); the
    /// settings page drops the models that are not plugged in.
    /// </summary>
    public interface IHIDDeviceDriver : IDeviceDriver
    {
        IEnumerable<Guid> GetModelIDs();

        void RemoveDevice(Guid modelID);
    }
}
