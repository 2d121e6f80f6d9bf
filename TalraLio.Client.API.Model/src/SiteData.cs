/*
 * Carries site-level data: a byte-array site id, encryption mode and site type codes, an
 * instrumentation key, an optional company Guid and healthcare UI and API URLs.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class SiteData
    {
        public byte[] SiteId { get; set; }
        public int EncryptionMode { get; set; }
        public string InstrumentationKey { get; set; }
        public int SiteType { get; set; }
        public string HealthcareUiUrl { get; set; }
        public string HealthcareApiUrl { get; set; }
        public Guid? InstrumentationCompanyId { get; set; }
    }
}
