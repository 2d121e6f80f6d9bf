/*
 * Maps one change record for a task's deadline. The key pairs TaskId with ChangeIndex, so one task
 * can hold many numbered records. Each record links to its DeadlineState and may also link to the
 * action invoked and the reason supplied. Unlike the other models here it does not derive from
 * BaseModel and has no GetKey.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    [Table(nameof(DeadlineInformation))]
    public class DeadlineInformation
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means the database assigns no value, so the caller must set
        /// TaskId, which is also the foreign key to Task.
        /// </summary>
        [Key]
        [ForeignKey(nameof(Task))]
        [Column("TaskId", Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid TaskId { get; set; }

        [Key]
        [Column("ChangeIndex", Order = 1)]
        public int ChangeIndex { get; set; }

        [ForeignKey("State")]
        [Column("StateId")]
        public int StateId { get; set; }

        /// <summary>
        /// Nullable, so a record may have no invoked action; SuppliedReasonId below works the same
        /// way.
        /// </summary>
        [ForeignKey(nameof(InvokedAction))]
        [Column("InvokedActionId")]
        public int? InvokedActionId { get; set; }

        [ForeignKey(nameof(SuppliedReason))]
        [Column("SuppliedReasonId")]
        public int? SuppliedReasonId { get; set; }

        [Column("Comment")]
        public string Comment { get; set; }

        [Column("RequiredBy")]
        public DateTime? RequiredBy { get; set; }

        [Column("DeliveryDate")]
        public DateTime? DeliveryDate { get; set; }

        [Column("Override")]
        public long? Override { get; set; }

        public virtual DeadlineState State { get; set; }
        public virtual DeadlineStateAction InvokedAction { get; set; }
        public virtual DeadlineChangeReason SuppliedReason { get; set; }
        public virtual Task Task { get; set; }
    }
}
