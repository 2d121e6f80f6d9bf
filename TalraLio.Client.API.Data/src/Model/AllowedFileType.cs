/*
 * Maps one row of the AllowedFileTypes table: a Guid key and a file extension of at most 20
 * characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TalraLio.Client.API.Data.Model
{
    [System.Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("AllowedFileTypes")]
    public class AllowedFileType : BaseModel
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("Id", Order = 0)]
        public System.Guid Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FileExtension", Order = 1)]
        [StringLength(20)]
        public string FileExtension { get; set; }

        /// <summary>
        /// The key array holds only Id, the single [Key] column.
        /// </summary>
        public override object[] GetKey() { return new object[] { Id }; }

    }
}
