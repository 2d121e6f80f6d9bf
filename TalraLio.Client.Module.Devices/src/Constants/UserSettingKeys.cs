/*
 * Holds the user setting key that stops automatic device detection.
 */
namespace TalraLio.Client.Module.Devices.Constants
{
    public static class UserSettingKeys
    {
        public static string StopAutomaticDeviceDetection = "StopAutomaticDeviceDetection";
    }
}
