/*
 * Maps one named value of a FormTemplate; the key pairs FormTemplateId with Name, so a template
 * holds at most one value per name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table(nameof(FormTemplateValue))]
    public class FormTemplateValue : BaseModel
    {
        [Key]
        [Required]
        [ForeignKey("FormTemplate")]
        [Column("FormTemplateId", Order = 1)]
        public Guid FormTemplateId { get; set; }

        /// <summary>
        /// Name is part of the key and is limited to 50 characters, while Value may hold up to
        /// 1024.
        /// </summary>
        [Key]
        [StringLength(50)]
        [Column("Name", Order = 2)]
        public string Name { get; set; }

        [Column("Value")]
        [StringLength(1024)]
        public string Value { get; set; }
        public virtual FormTemplate FormTemplate { get; set; }

        public FormTemplateValue()
        { }

        public override object[] GetKey()
        {
            return new object[] { FormTemplateId, Name };
        }
    }
}
