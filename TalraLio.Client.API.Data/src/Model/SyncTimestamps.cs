/*
 * Entity for the single SyncData row, holding the sync timestamp, the last resync and full-refresh
 * times and a force-full-refresh flag. Like SiteData, its Id always returns one fixed Guid and
 * ignores assignments. Deleted always reads false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Table("SyncData")]
    public class SyncTimestamps : IModel
    {
        private readonly Guid _timeStampId = new Guid("d6fe9d15-2d00-4871-bc6f-4bf5ea23ee53");
        [Key]
        [Column("Id")]
        public Guid Id
        {
            get
            {
                return _timeStampId;
            }
            set { }
        }

        [Column("Timestamp")]
        public virtual long Timestamp { get; set; }

        [Column("LastFullRefresh")]
        public virtual DateTime? LastFullRefresh { get; set; }

        [Column("LastResync")]
        public virtual DateTime LastResync { get; set; }

        [Column("ForceFullRefresh")]
        public virtual bool ForceFullRefresh { get; set; }

        /// <summary>
        /// Computed, not stored, and has no setter.
        /// </summary>
        [NotMapped]
        public bool Deleted { get { return false; } }

        public object[] GetKey()
        { return new object[] { Id }; }
    }
}
