/*
 * Maps an Offices row with a Guid key, a name, city, state and country, and an int Version.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("Offices")]
    public class Office : BaseModel
    {
        [Key]
        [Column("Id")] 
        public Guid Id { get; set; }

        /// <summary>
        /// A nullable Guid with no ForeignKey attribute or navigation, so an office may have no
        /// company and no relation is declared here.
        /// </summary>
        [Column("CompanyId")] 
        public Guid? CompanyId { get; set; }

        [Column("OfficeName")] 
        public string OfficeName { get; set; }

        [Column("City")] 
        public string City { get; set; }

        [Column("State")]
        public string State { get; set; }

        [Column("Country")] 
        public string Country { get; set; }

        [Column("Version")] 
        public int Version { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
