/*
 * Same shape as File but stored in the HousekeepingFiles table: a Guid key and a path of at most
 * 512 characters, held in the Path column through FilePath.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("HousekeepingFiles")]
    public class HousekeepingFile : BaseModel
    {
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        [Column("Path")]
        [StringLength(512)]
        public string FilePath { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
