using TalraLio.Services.Common;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// A comment or progress entry on a task. The summaries below explain how each field is read
    /// for each Type.
    /// </summary>
    public class TaskComment
    {
        public Guid Id { get; set; }

        /// <summary>
        /// If the type is text,voice or quickField then the value will be the timestamp of the comment
        /// If it's progress the value will be the timestamp of the step completed
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// If the type is text,voice or quickField then the value will be field null
        /// If it's progress the value will be the timestamp of the action prerformed
        /// </summary>
        public DateTime? ModifiedDate { get; set; }

        public string Title { get; set; }

        public string Comment { get; set; }

        public Guid? UserId { get; set; }

        public string UserDisplayName { get; set; }

        /// <summary>
        /// If the type is Text,Voice or QuickField then this value will be -1
        /// If it's progress the values indicate the position of the workflow step
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// If the type is Text,Voice or QuickField then this value will be -1
        /// If it's progress the values indicate the action perforemed on the step
        /// </summary>
        public int Action { get; set; }

        /// <summary>
        /// The source file id just in case if the comment was copied from another file
        /// </summary>
        public Guid? CopyFromId { get; set; }
        
        /// <summary>
        /// Type decides how the fields above are read. Progress entries carry step data. Text,
        /// voice and quick field entries use -1 for Position and Action and leave ModifiedDate
        /// null.
        /// </summary>
        public TaskCommentType Type { get; set; }
    }
}
