/*
 * Maps a name and value pair attached to a form control through FormControlId;
 * FormControl.Properties collects these rows, and neither PropertyName nor Value has a length
 * limit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Table("FormControlProperties")]
    public class FormControlProperty : BaseModel
    {
        /// <summary>
        /// The key is this row's own Guid, so one control may hold several rows with the same
        /// PropertyName.
        /// </summary>
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        [Column("FormControlId")]
        public Guid FormControlId { get; set; }

        [Column("PropertyName")]
        public string PropertyName { get; set; }

        [Column("Value")]
        public string Value { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
