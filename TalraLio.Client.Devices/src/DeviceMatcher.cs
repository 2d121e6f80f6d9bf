/*
 * Finds the TalraLio devices that belong to an audio endpoint: the endpoint Id must contain both
 * the device's product ID and vendor ID, ignoring case. For example, an Id containing "1234" and
 * "abcd" matches VendorId "1234" with ProductId "ABCD". Null arguments throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.Devices.Interfaces;
using TalraLio.Devices.Detection.Extensions;
using TalraLio.Devices.Detection.Interfaces;

namespace TalraLio.Client.Devices
{
    public class DeviceMatcher : IDeviceMatcher
    {
        public List<IDevice> GetMatchingDevices(IAudioDevice audioDevice, IEnumerable<IDevice> talralioDevices)
        {
            if (audioDevice == null)
            {
                throw new ArgumentNullException(nameof(audioDevice));
            }

            if (talralioDevices == null)
            {
                throw new ArgumentNullException(nameof(talralioDevices));
            }

            return talralioDevices.Where(x => audioDevice.Id.Contains(x.ProductId, StringComparison.OrdinalIgnoreCase) && audioDevice.Id.Contains(x.VendorId, StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
