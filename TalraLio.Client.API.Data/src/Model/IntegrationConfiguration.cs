/*
 * Stores one configuration string per integration, keyed by IntegrationId in the
 * IntegrationConfiguration table; Config has no length limit, and this class does not parse it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("IntegrationConfiguration")]
    public class IntegrationConfiguration : BaseModel
    {
        [Key]
        [Column("IntegrationId")]
        public Guid IntegrationId { get; set; }

        [Column("Config")]
        public string Config { get; set; }

        public override object[] GetKey()
        {
            return new object[] { IntegrationId };
        }
    }
}
