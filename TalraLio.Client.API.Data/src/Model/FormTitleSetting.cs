/*
 * Maps one ordered entry of a form's title settings with Prefix, CustomAttribute and Suffix
 * strings; each entry belongs to a Form through InstanceId and is collected in
 * Form.FormTitleSettings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("FormTitleSettings")]
    public class FormTitleSetting : BaseModel
    {
        [Key]
        [Column("Id", Order = 1)]
        public Guid Id { get; set; }

        /// <summary>
        /// Refers to Form.InstanceId, the form's key, not to Form.Id.
        /// </summary>
        [ForeignKey(nameof(Form))]
        [Column("InstanceId")]
        public Guid InstanceId { get; set; }

        [Column("Order")]
        public int Order { get; set; }

        [Column("Prefix")]
        public string Prefix { get; set; }

        [Column("CustomAttribute")]
        public string CustomAttribute { get; set; }

        [Column("Suffix")]
        public string Suffix { get; set; }

        public virtual Form Form{ get; set; }

        /// <summary>
        /// Returns Id, so each setting of one form yields its own key.
        /// </summary>
        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
