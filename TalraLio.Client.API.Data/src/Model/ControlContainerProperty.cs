/*
 * Maps one row of the ControlContainerProperties table: a Guid key, the ContainerId it belongs to
 * and a Value string with no length limit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("ControlContainerProperties")]
    public class ControlContainerProperty : BaseModel
    {
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }
                                       
        /// <summary>
        /// Plain column with no ForeignKey attribute or navigation, so no relation is declared
        /// here.
        /// </summary>
        [Column("ContainerId")]
        public Guid ContainerId { get; set; } 

        [Column("Value")]
        public string Value { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
