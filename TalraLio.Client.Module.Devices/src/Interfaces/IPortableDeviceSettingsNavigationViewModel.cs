/*
 * Settings navigation entry for portable devices, with a navigate command, selection state and
 * availability flag.
 */
using TalraLio.Client.Infrastructure.Interfaces;
using System.Windows.Input;

namespace TalraLio.Client.Module.Devices.Interfaces
{
    public interface IPortableDeviceSettingsNavigationViewModel : ISettingsNavigationViewModel
    {
        ICommand PortableDeviceNavigateCommand { get; }
        bool IsPortableDeviceSelected { get; }
        bool IsPortableDeviceAvailable { get; }
    }
}
