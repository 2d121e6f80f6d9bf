/*
 * Entity for one integer value stored under a key, identified by KeyId and KeyName, with a type
 * code and a store-generated integer Id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    public class GraphKeyValue : BaseModel
    {
        [Key, Column("Id", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Column("KeyId", Order = 1)]
        public Guid KeyId { get; set; }

        [Column("KeyName")]
        public string KeyName { get; set; }

        [Column("Type")]
        public int Type { get; set; }

        [Column("Value")]
        public int Value { get; set; }

        public override object[] GetKey()
        { return new object[] { Id }; }

        /// <summary>
        /// The hash uses only Id. Instances not yet saved all hold 0 and share one hash until the
        /// store assigns Id.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
