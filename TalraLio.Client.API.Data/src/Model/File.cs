/*
 * Maps a Files row with a Guid key and a path, stored in the Path column through the FilePath
 * property and limited to 512 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using TalraLio.Client.API.Data;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Table("Files")]
    public class File : BaseModel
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
