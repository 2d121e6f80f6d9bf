/*
 * Single-row entity for site-wide settings: site id bytes, site and encryption modes, site type,
 * an instrumentation key and company, and two service URLs. Id always returns the same fixed Guid,
 * so every instance maps to the same row.
 */
using AutoMapper;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("SiteData")]
    public class SiteData : BaseModel
    {
        private readonly Guid _siteDataId = new Guid("501c6c41-147c-4383-baa6-f90aeccde148");

        [Key]
        [Column("Id")]
        public Guid Id
        {
            get
            {
                return _siteDataId;
            }
            // The setter discards its value. Whatever a loader or caller assigns, Id stays the
            // fixed Guid, and all reads and writes target that one row.
            set { }
        }

        [Column("SiteId")]
        public byte[] SiteId { get; set; }

        [Column("SiteMode")]
        public int SiteMode { get; set; }

        [Column("EncryptionMode")]
        public int EncryptionMode { get; set; }

        [Column("InstrumentationKey")]
        public string InstrumentationKey { get; set; }

        [Column("InstrumentationCompanyId")]
        public Guid? InstrumentationCompanyId { get; set; }

        [Column("HealthcareUiUrl")]
        public string HealthcareUiUrl { get; set; }

        [Column("HealthcareApiUrl")]
        public string HealthcareApiUrl { get; set; }

        [Column("SiteType")]
        public int SiteType { get; set; }

        public override object[] GetKey()
        { return new object[] { Id }; }
    }
}
