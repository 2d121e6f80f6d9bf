// Strongly typed access to Properties/Resources.resx (written for the build: the first commit has no Designer file here).
namespace TalraLio.Services.Common.Properties
{
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("TalraLio.Services.Common.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Authentication_Login_Failed => ResourceManager.GetString("Authentication_Login_Failed", resourceCulture);

        internal static string Authentication_Account_Locked => ResourceManager.GetString("Authentication_Account_Locked", resourceCulture);

        internal static string Authentication_Change_Password => ResourceManager.GetString("Authentication_Change_Password", resourceCulture);

        internal static string Authentication_Offline => ResourceManager.GetString("Authentication_Offline", resourceCulture);

        internal static string Authentication_No_SiteId => ResourceManager.GetString("Authentication_No_SiteId", resourceCulture);

        internal static string Authentication_CertificateIssue => ResourceManager.GetString("Authentication_CertificateIssue", resourceCulture);

        internal static string Authentication_ServerSecurityIssue => ResourceManager.GetString("Authentication_ServerSecurityIssue", resourceCulture);

        internal static string Authentication_Account_Disabled => ResourceManager.GetString("Authentication_Account_Disabled", resourceCulture);

        internal static string Authentication_NotLicensed => ResourceManager.GetString("Authentication_NotLicensed", resourceCulture);

        internal static string Authentication_Login_AD_Account_Invalid => ResourceManager.GetString("Authentication_Login_AD_Account_Invalid", resourceCulture);

        internal static string Authentication_VersionNotSupported => ResourceManager.GetString("Authentication_VersionNotSupported", resourceCulture);

        internal static string Authentication_DatabaseInUse => ResourceManager.GetString("Authentication_DatabaseInUse", resourceCulture);

        internal static string Authentication_GeneralError => ResourceManager.GetString("Authentication_GeneralError", resourceCulture);

        internal static string FormatSingularFrequency => ResourceManager.GetString("FormatSingularFrequency", resourceCulture);

        internal static string FormatPluralFrequency => ResourceManager.GetString("FormatPluralFrequency", resourceCulture);

        internal static string FormatAtTime => ResourceManager.GetString("FormatAtTime", resourceCulture);

        internal static string FormatOnDays => ResourceManager.GetString("FormatOnDays", resourceCulture);

        internal static string Minute => ResourceManager.GetString("Minute", resourceCulture);

        internal static string Minutes => ResourceManager.GetString("Minutes", resourceCulture);

        internal static string Hour => ResourceManager.GetString("Hour", resourceCulture);

        internal static string Hours => ResourceManager.GetString("Hours", resourceCulture);

        internal static string Day => ResourceManager.GetString("Day", resourceCulture);

        internal static string Days => ResourceManager.GetString("Days", resourceCulture);

        internal static string Week => ResourceManager.GetString("Week", resourceCulture);

        internal static string Weekdays => ResourceManager.GetString("Weekdays", resourceCulture);
    }
}
