/*
 * Defines the configuration-changed window message as 4002 above WM_USER (0x400), that is 5026.
 */
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Settings
{
    public class AudioNotifications
    {
        public const int WM_USER = 0x400;
        public const int BHM_CONFIG_CHANGED = WM_USER + 4002;
    }
}
