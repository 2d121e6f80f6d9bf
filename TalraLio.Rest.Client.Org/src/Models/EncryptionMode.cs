namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>How a site's audio is encrypted; values match TalraLio.Core.EncryptionMode.</summary>
    public enum EncryptionMode
    {
        Unspecified = -1,
        Disabled = 0,
        SiteCompatibility = 1,
        Site = 2,
        Department = 3
    }
}
