/*
 * Entity for one comment row in TaskComments, attached to a task through TaskId. It records the
 * author, dates, title, text, position, action, an optional copy-source id and a comment type.
 * Text lengths are capped through MaxLength attributes: 50 for name and title, 1000 for the
 * comment.
 */
using AutoMapper;
using TalraLio.Client.API.Model;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("TaskComments")]
    public class TaskComment : BaseModel
    {
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }
        [Column("TaskId")]
        public Guid TaskId { get; set; }
        /// <summary>
        /// Nullable, so a comment can be stored without a user id.
        /// </summary>
        [Column("UserId")]
        public Guid? UserId { get; set; }
        [Column("UserDisplayName")]
        [MaxLength(50)]
        public string UserDisplayName { get; set; }
        [Column("Date")]
        public DateTime? Date { get; set; }
        [Column("ModifiedDate")]
        public DateTime? ModifiedDate { get; set; }
        [Column("Title")]
        [MaxLength(50)]
        public string Title { get; set; }
        [Column("Comment")]
        [MaxLength(1000)]
        public string Comment { get; set; }
        [Column("Position")]
        public int Position { get; set; }

        [Column("Action")]
        public int Action { get; set; }

        [Column("CopyFromId")]
        public Guid? CopyFromId { get; set; }

        [ForeignKey("TaskId")]
        public virtual Task Task { get; set; }

        /// <summary>
        /// Typed as the TaskCommentType enum rather than a plain int like Action. The enum is
        /// stored as its underlying integer.
        /// </summary>
        [Column("Type")]
        public TaskCommentType Type { get; set; }

        public override object[] GetKey()
        { return new object[] { Id }; }
    }
}
