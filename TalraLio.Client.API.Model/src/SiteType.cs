namespace TalraLio.Client.API
{
    /// <summary>
    /// The values of <see cref="Model.SiteData.SiteType"/> (an int): 058 ShellViewModel compares the site data's type with
    /// them, as 041 TaskGridViewModel does for a healthcare site. Same values as TalraLio.Services.Common.Model.SiteType.
    /// </summary>
    public static class SiteType
    {
        public const int Standard = (int)TalraLio.Services.Common.Model.SiteType.Standard;
        public const int Healthcare = (int)TalraLio.Services.Common.Model.SiteType.Healthcare;
        /// <summary>The non-healthcare (standard workflow) site: 066 TaskWindowViewModel counts every other type as healthcare.</summary>
        public const int Workflow = Standard;
    }
}
