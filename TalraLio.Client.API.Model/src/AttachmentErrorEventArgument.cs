using TalraLio.Core;
using TalraLio.Services.Common;
using System;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// Attachment Errors which are raised by the web-server with <see cref="ITalraLioEventRelay{T}"/> via signal-r through <see cref="ITalraLioResponse{Exception}"/> 
    /// </summary>
    public class AttachmentErrorEventArgument
    {
        /// <summary>
        /// Unlike the upload error, this identifies the file by Id and FileName instead of a task
        /// title and path.
        /// </summary>
        public ErrorCode ErrorCode { get; set; }

        public Guid Id { get; set; }

        public string FileName { get; set; }
        /// <summary>
        /// <see cref="TalraLio.Client.API.Model.FileEventType"/>
        /// </summary>
        public int Type { get; set; }
    }
}
