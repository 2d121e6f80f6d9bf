namespace TalraLio.Client.Module.StatusBar.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly-typed resources of the status bar module (connection status tooltips, user name
    /// label, credentials toast).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("TalraLio.Client.Module.StatusBar.Properties.Resources", typeof(Resources).Assembly));

        public static CultureInfo Culture { get; set; }

        /// <summary>Looks up a localized string similar to Connected.</summary>
        public static string Connected => ResourceManager.GetString("Connected", Culture);

        /// <summary>Looks up a localized string similar to Connecting.</summary>
        public static string Connecting => ResourceManager.GetString("Connecting", Culture);

        /// <summary>Looks up a localized string similar to Waiting to reconnect.</summary>
        public static string Waiting => ResourceManager.GetString("Waiting", Culture);

        /// <summary>Looks up a localized string similar to Disconnected.</summary>
        public static string Disconnected => ResourceManager.GetString("Disconnected", Culture);

        /// <summary>Looks up a localized string similar to User:.</summary>
        public static string UserName => ResourceManager.GetString("UserName", Culture);

        /// <summary>Looks up a localized string similar to Credentials not valid.</summary>
        public static string CredentialsNotValidTitle => ResourceManager.GetString("CredentialsNotValidTitle", Culture);

        /// <summary>Looks up a localized string similar to Your credentials are no longer valid. Restart the application to sign in again..</summary>
        public static string CredentialsNotValidMessage => ResourceManager.GetString("CredentialsNotValidMessage", Culture);
    }
}
