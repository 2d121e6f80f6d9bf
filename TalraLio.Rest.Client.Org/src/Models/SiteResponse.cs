/*
 * Describes a site by its UI and API URLs, which start as empty strings rather than null, its
 * encryption mode and level, optional key bytes, an optional instrumentation key, and the site
 * type and mode.
 */
namespace TalraLio.Rest.Client.Org.Models
{
    public class SiteResponse
    {
        public string HealthcareUiUrl { get; set; } = string.Empty;
        public string HealthcareApiUrl { get; set; } = string.Empty;
        public EncryptionMode EncryptionMode { get; set; }
        public byte[]? EncryptionKey { get; set; } = null;
        public string? InstrumentationKey { get; set; } = null;
        public SiteType SiteType { get; set; }
        public EncryptionLevel EncryptionLevel { get; set; }
        public SiteMode SiteMode { get; set; }
    }
}
