/*
 * Maps a row of the AuxFileData table, with a numeric type and sub-type, a name and description,
 * import and print flags, creation times, and a link by Id to a TaskFile.
 */
using System;

namespace TalraLio.Client.API.Data.Model
{
    [System.ComponentModel.DataAnnotations.Schema.Table("AuxFileData")]
    public class AuxFileData : BaseModel
    {
        [System.ComponentModel.DataAnnotations.Schema.Column("Id")]
        public Guid Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("Type")]
        public int Type { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("Name")]
        public string Name { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("Description")]
        public string Description { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("Imported")]
        public bool Imported { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("Printed")]
        public bool Printed { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("CreatedAt")]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// This is nullable, unlike CreatedAt, so a row may have no client-side creation time.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ClientCreatedAt")]
        public DateTime? ClientCreatedAt { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("AuxSubType")]
        public byte AuxSubType { get; set; }

        /// <summary>
        /// ForeignKey("Id") makes the row's own Id also the link to the related TaskFile, so both
        /// share one identity value.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("Id")]
        public virtual TaskFile TaskFile { get; set; }

        /// <summary>
        /// The key is Id alone, the same value that links to the TaskFile.
        /// </summary>
        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
