/*
 * Device kinds DVR (0) and RecMic (1), numbered implicitly from zero and stored as uint.
 */
namespace TalraLio.Devices.Olympus
{
    internal enum DeviceType : uint
    {
        DVR,
        RecMic
    }
}
