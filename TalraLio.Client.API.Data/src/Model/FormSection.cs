/*
 * Maps one section of a form page: it belongs to a FormPage through PageId, holds
 * FormControlContainer rows and stores its name, order, version, column count and a visibility
 * condition string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("FormSections")]
    public class FormSection : BaseModel
    {
        [Key]
        [Column("Id", Order = 1)]
        public Guid Id { get; set; }

        [ForeignKey(nameof(FormPage))]
        [Column("PageId")]
        public Guid PageId { get; set; }

        [Column("Name")]
        public string Name { get; set; }

        [Column("Order")]
        public int Order { get; set; }

        [Column("Version")]
        public short Version { get; set; }

        /// <summary>
        /// Stored as a short, so the column count must fit in 16 bits; nothing here enforces a
        /// positive value.
        /// </summary>
        [Column("NumberOfColumns")]
        public short NumberOfColumns { get; set; }

        /// <summary>
        /// Text of up to 1024 characters; this class only stores it and does not evaluate it.
        /// </summary>
        [Column("VisibilityCondition")]
        [StringLength(1024)]
        public string VisibilityCondition { get; set; }

        [Column("ControlContainers")]
        public virtual ICollection<FormControlContainer> ControlContainers { get; set; }

        public virtual FormPage FormPage { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
