using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// Defines the region names which can be injected by IOC industry add-ins
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class SettingsRegionNames
    {
        /// <summary>
        /// region that provides a means to build custom Side-bar Settings item
        /// </summary>
        public static string NavigationRegion = "SettingsNavigationRegion";

        /// <summary>
        /// region into which you could place the custom UI control view.
        /// </summary>
        public static string ContentRegion = "SettingsContentRegion";

        /// <summary>
        /// Preferences region into which you could place the custom UI control views.
        /// This region is part of <see cref="PreferencesRegion"/> associated with  <see cref="IPreferenceManager"/>  IOC.
        /// View/Tab is  added into this region.
        /// </summary>
        public static string PreferencesRegion = "PreferencesRegion";

        /// <summary>
        /// Region for adding menu items to the view menu 
        /// </summary>
        public static string SettingsMenuItemRegion = "SettingsMenuItemRegion";
    }
}
