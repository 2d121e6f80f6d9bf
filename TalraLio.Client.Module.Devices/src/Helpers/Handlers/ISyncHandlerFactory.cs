/*
 * Builds an ISyncHandler from a device sync and a portable device configuration.
 */
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Client.Module.Devices.Helpers.Handlers
{
    public interface ISyncHandlerFactory
    {
        ISyncHandler Create(IDeviceSync deviceSync, IPortableDeviceConfiguration configuration);
    }
}
