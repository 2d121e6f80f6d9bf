// The strongly typed resource class of 058 (Properties/Resources.resx), in the form the resource generator writes.
namespace TalraLio.Client.Shell.Properties
{
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("TalraLio.Client.Shell.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string Error_Title => ResourceManager.GetString("Error_Title", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to The version compatibility check could not be completed..
        /// </summary>
        internal static string VersionCompatibility_CheckFailure => ResourceManager.GetString("VersionCompatibility_CheckFailure", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to {0} version {1} (release channel {2}) is not supported by the server {3}..
        /// </summary>
        internal static string VersionCompatibility_Warning => ResourceManager.GetString("VersionCompatibility_Warning", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to This version is not supported.
        /// </summary>
        internal static string VersionCompatibility_ErrorCaption => ResourceManager.GetString("VersionCompatibility_ErrorCaption", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Version {0} of this application is not supported by the server {1}. Please contact your administrator..
        /// </summary>
        internal static string VersionCompatibility_ErrorContent => ResourceManager.GetString("VersionCompatibility_ErrorContent", resourceCulture);
    }
}
