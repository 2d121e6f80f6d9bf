/*
 * Maps one work record for a Task with start and end times, an int WorkDone, an optional State
 * Guid, an optional SessionId and a source time zone value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table(nameof(Performance))]
    public class Performance : BaseModel
    {
        [Key]
        [Column("Id")] 
        public Guid Id { get; set; }

        [Column("TaskId")]
        public Guid TaskId { get; set; }

        [Column("TaskStart")]
        public DateTime TaskStart { get; set; }

        [Column("TaskEnd")]
        public DateTime TaskEnd { get; set; }

        [Column("WorkDone")]
        public int WorkDone { get; set; }

        [Column("State")]
        public Guid? State { get; set; }

        /// <summary>
        /// The ForeignKey attribute on the navigation names TaskId, making TaskId the required link
        /// to Task.
        /// </summary>
        [ForeignKey(nameof(TaskId))]
        public virtual Task Task { get; set; }

        [Column("SessionId")]
        public Guid? SessionId { get; set; }

        /// <summary>
        /// The property name differs from its column: SourceTimezone is stored as Timezone.
        /// </summary>
        [Column("Timezone")]
        public int SourceTimezone { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
