/*
 * Receiver of a settings change notification, given its type and an integer value.
 */
using TalraLio.Devices.Configuration.Enum;

namespace TalraLio.Client.Audio.Settings
{
    public interface ISettingsChangedCallback
    {
        void SettingsChangedCallback(InteractiveNotifications notificationType, int value);
    }
}
