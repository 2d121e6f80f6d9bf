/*
 * Builds the window settings for the device selection dialog: a modal, centred, fixed-size window
 * that stays off the taskbar and activates its owner, with its title taken from the module's
 * string resources.
 */
namespace TalraLio.Client.Module.Devices.Helpers
{
    using System.Windows;
    using TalraLio.Client.Common.Infrastructure.Interaction;
    using TalraLio.Client.Module.Devices.Properties;

    /// <summary>
    /// Concrete implementation of <see cref="IDialogServicePropertiesFactory"/>.
    /// </summary>
    public class DialogServicePropertiesFactory : IDialogServicePropertiesFactory
    {
        /// <summary>
        /// Creates the <see cref="DialogServiceProperties"/> instance.
        /// </summary>
        /// <returns>The <see cref="DialogServiceProperties"/> instance.</returns>
        public DialogServiceProperties Create()
        {
            // Each call returns a new instance, so a caller can change it without affecting later
            // dialogs; the icon is a WPF pack URI into this module's assembly.
            return new DialogServiceProperties { Title = Resources.DeviceSelectionDialogTitle, AllowResize = false, ShowInTaskbar = false, Style = WindowStyle.SingleBorderWindow, IsModal = true, ActivateOwner = true, Position = DialogServicePositioning.Center, Icon = "pack://application:,,,/TalraLio.Client.Module.Devices;component/Resources/TalraLio.ico" };
        }
    }
}
