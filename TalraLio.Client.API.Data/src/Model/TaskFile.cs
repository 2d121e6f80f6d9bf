/*
 * Entity for one file attached to a task in TaskFiles. It records a type, a path of up to 512
 * characters, a short version number, action, owner, source, order and message id. It also holds
 * optional auxiliary file data.
 */
using AutoMapper;
using TalraLio.Client.API.Model;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Table("TaskFiles")]
    public class TaskFile : BaseModel
    {
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        [Column("TaskId")]
        public Guid TaskId { get; set; }

        [Column("Type")]
        public int Type { get; set; }

        [Column("FilePath")]
        [StringLength(512)]
        public string FilePath { get; set; }

        /// <summary>
        /// A short, so versions range up to 32767.
        /// </summary>
        [Column("Version")]
        public short Version { get; set; }

        [Column("Action")]
        public int Action { get; set; }

        /// <summary>
        /// TaskId is the foreign key to this owning Task navigation.
        /// </summary>
        [ForeignKey("TaskId")]
        public virtual Task Task { get; set; }

        [Column("OwnerId")]
        public Guid OwnerId { get; set; }

        [Column("SourceId")]
        public Guid SourceId { get; set; }

        [Column("Order")]
        public int Order { get; set; }

        [Column("MessageId")]
        public string MessageId { get; set; }

        public virtual AuxFileData AuxFileData { get; set; }

        public override object[] GetKey()
        { return new object[] { Id }; }
    }
}
