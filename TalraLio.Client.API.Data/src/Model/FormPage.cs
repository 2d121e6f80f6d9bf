/*
 * Maps one page of a form: it belongs to a Form through InstanceId, holds the page's FormSection
 * rows and stores a name, an int Order and a short Version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("FormPages")]
    public class FormPage : BaseModel
    {
        [Key]
        [Column("Id", Order = 1)]
        public Guid Id { get; set; }

        /// <summary>
        /// Points at Form.InstanceId, which is that form's key, not at Form.Id.
        /// </summary>
        [ForeignKey(nameof(Form))]
        [Column("InstanceId")]
        public Guid InstanceId { get; set; }

        [Column("Name")]
        public string Name { get; set; }

        [Column("Order")]
        public int Order { get; set; }

        [Column("Version")]
        public short Version { get; set; }

        [Column("ControlContainers")]
        public virtual ICollection<FormSection> Sections { get; set; }

        public virtual Form Form { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
