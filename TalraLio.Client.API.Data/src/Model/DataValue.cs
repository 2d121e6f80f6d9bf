/*
 * Maps a DataValues row identified by three columns together, Id, SourceId and ParentId, and makes
 * object equality follow that same key so instances match correctly in hash sets and dictionaries.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [Table("DataValues")]
    public class DataValue : BaseModel
    {
        [Key]
        [Column("Id", Order = 0)]
        [StringLength(256)]
        public string Id { get; set; }
        
        [Key]
        [Column("SourceId", Order=1)]
        public Guid SourceId { get; set; }
        
        [Key]
        [Column("ParentId", Order = 2)]
        public string ParentId { get; set; }

        [Column("IdType")]
        public int IdType { get; set; }

        [Column("Value")]
        [StringLength(1024)]
        public string Value { get; set; }

        [Column("Order")]
        public int Order { get; set; }

        [Column("Local")]
        public bool Local { get; set; }

        /// <summary>
        /// Returns the same three values in the order set by the Column Order attributes on the
        /// keys, 0 to 2.
        /// </summary>
        public override object[] GetKey()
        {
            return new object[] { Id, SourceId, ParentId };
        }
        /// <summary>
        /// Combines the key hashes with XOR, so objects equal under Equals always hash alike; Id
        /// and ParentId must not be null, since GetHashCode is called on them directly.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ SourceId.GetHashCode() ^ ParentId.GetHashCode();
        }
        /// <summary>
        /// Returns false for null or a non-DataValue argument; strings compare by value, so two
        /// separately loaded rows with the same key are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DataValue;
            return other != null && other.Id == Id && other.SourceId == SourceId && other.ParentId == ParentId;
        }
    }
}
