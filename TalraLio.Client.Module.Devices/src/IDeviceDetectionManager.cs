/*
 * Contract for the device detection manager: one Initialise call.
 */
namespace TalraLio.Client.Module.Devices
{
    public interface IDeviceDetectionManager
    {
        void Initialise();
    }
}
