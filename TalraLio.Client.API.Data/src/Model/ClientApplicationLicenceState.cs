/*
 * Maps licence state per application, keyed by an integer application id; IsLicensed is stored,
 * while IsAuthorised lives only in memory.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    public class ClientApplicationLicenceState : BaseModel
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("ApplicationId", Order = 1)]
        [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        [Required]
        public int ApplicationId { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("IsLicensed", Order = 2)]
        public bool IsLicensed { get; set; }

        [NotMapped]
        public bool IsAuthorised { get; set; }

        public override object[] GetKey() { return new object[] { ApplicationId }; }
    }
}
