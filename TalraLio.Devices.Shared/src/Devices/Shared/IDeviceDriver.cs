using System;
using System.Runtime.InteropServices;

namespace TalraLio.Devices.Shared
{
    /// <summary>
    /// Defines the common interface for all device drivers
    /// </summary>
    [ComVisible(true)]
    [Guid("07FD6867-00D7-4F8E-A24B-132E68D430A6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeviceDriver
    {
        /// <summary>
        /// Returns the skin definition for a device. The default values for the skin are returned. 
        /// This allows the skin to be loaded before any devices are created.
        /// </summary>
        string GetLayoutDefinition();

        /// <summary>
        /// Returns the initial values for the layout of the skin. Also updates control settings as necessary.
        /// </summary>
        /// <param name="layoutValues">Layout related settings.</param>
        /// <param name="controlSettings">Control related settings.</param>
        void PopulateLayoutSettings(ref IDictionaryWrapper layoutValues, IDictionaryWrapper controlSettings);

        /// <summary>
        /// Returns the initial values for the screen controls in the skin. Also updates initial values for layout as necessary.
        /// Is guaranteed to be called after <see cref="PopulateLayoutSettings"/>.
        /// </summary>
        /// <param name="controlSettings">Control related settings.</param>
        /// <param name="layoutValues">Layout related settings.</param>
        void PopulateControlSettings(ref IDictionaryWrapper controlSettings, IDictionaryWrapper layoutValues);

        /// <summary>
        /// Override the default language with a language localized by the driver.
        /// </summary>
        /// <param name="lcid">The local culture ID.</param>
        void OverrideLanguage(uint lcid);
    }
}
