namespace TalraLio.Client.Module.Devices.Model {
    /// <summary>
    /// The keys used to set the navigation parameter values in the ?DevicesModule?.
    /// For example:
    /// _regionNavigationService.RequestNavigate("NavBarRegion", "Devices", new NavigationParameters("Devices=,ShowCheckbox=true"));
    /// </summary>
    public static class NavigationParametersKeys {
        /// <summary>
        /// I.E. "Devices"
        /// </summary>
        public static string Devices = "Devices";
        /// <summary>
        /// the key for the Show Device Checkbox
        /// </summary>
        public static string ShowCheckbox = "ShowCheckbox";
    }
}
