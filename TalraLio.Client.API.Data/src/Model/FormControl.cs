/*
 * Maps one control placed in a container: its type, display name, order, default value, required
 * and visible flags, and short layout numbers. It also has a collection of FormControlProperty
 * rows for further named values, and its key is Id alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("FormControls")]
    public class FormControl : BaseModel
    {
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// ContainerId, SourceId, FilterControlId and CustomControlId are plain Guid columns with
        /// no ForeignKey attribute or navigation here; the three nullable ones may be empty.
        /// </summary>
        [Column("ContainerId")]
        public Guid ContainerId { get; set; }

        [Column("SourceId")]
        public Guid? SourceId { get; set; }

        [Column("FilterControlId")]
        public Guid? FilterControlId { get; set; }

        [Column("DisplayName")]
        public string DisplayName { get; set; }

        [Column("Type")]
        public int Type { get; set; }

        [Column("Order")]
        public int Order { get; set; }

        [Column("DefaultValue")]
        [StringLength(1024)]
        public string DefaultValue { get; set; }

        [Column("Required")]
        public bool Required { get; set; }

        [Column("Visible")]
        public bool Visible { get; set; }

        /// <summary>
        /// Version, Size and Space are short, so each must fit in -32768 to 32767.
        /// </summary>
        [Column("Version")]
        public short Version { get; set; }

        [Column("Size")]
        public short Size { get; set; }

        [Column("Space")]
        public short Space { get; set; }

        [Column("CustomAttributeName")]
        [StringLength(50)]
        public string CustomAttributeName { get; set; }

        [Column("CustomControlId")]
        public Guid? CustomControlId { get; set; }

        public virtual ICollection<FormControlProperty> Properties { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
