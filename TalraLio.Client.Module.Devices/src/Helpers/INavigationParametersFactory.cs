/*
 * Builds Prism NavigationParameters for a device list view and for an audio error view, which
 * needs no input.
 */
using TalraLio.Client.Devices.Models;
using Microsoft.Practices.Prism.Regions;
using System.Collections.Generic;

namespace TalraLio.Client.Module.Devices.Helpers
{
    public interface INavigationParametersFactory
    {
        NavigationParameters CreateDeviceParameters(IList<DeviceModel> devices);
        NavigationParameters CreateAudioErrorParameters();
    }
}
