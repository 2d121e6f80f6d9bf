using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Determines how a pdf form functions
    /// </summary>
    [Serializable]
    [Table("FormInstance")]
    public class FormInstance : BaseModel, IModel<Guid>
    {
        /// <summary>
        /// Form Instance unique id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("Id", Order = 1)]
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Form JSON details
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("FormJSON")]
        public string FormJSON { get; set; }

        /// <summary>
        /// Last accessed
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("LastAccessed")]
        public DateTime LastAccessed { get; set; }

        /// <summary>
        /// The key.
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey()
        {
            // The key array holds Id alone, matching the single Key column.
            return new object[] { Id };
        }

        /// <summary>
        /// The hash is taken from Id, so instances with the same Id land in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
