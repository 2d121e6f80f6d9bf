/*
 * Settings contract for device detection preferences, with Modified and DoNotShowAgain flags.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.Devices.ViewModel
{
    public interface IDeviceDetectionPreferencesViewModel : ISettingsContentViewModel
    {
        bool Modified { get; set; }
        bool DoNotShowAgain { get; set; }
    }
}
