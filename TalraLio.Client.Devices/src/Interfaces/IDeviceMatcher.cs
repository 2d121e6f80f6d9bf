/*
 * Contract for choosing, from a set of devices, those that match one audio device.
 */
namespace TalraLio.Client.Devices.Interfaces
{
    using System.Collections.Generic;

    using TalraLio.Devices.Detection.Interfaces;

    public interface IDeviceMatcher
    {
        List<IDevice> GetMatchingDevices(IAudioDevice audioDevice, IEnumerable<IDevice> talralioDevices);
    }
}
