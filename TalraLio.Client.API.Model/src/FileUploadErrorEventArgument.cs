using System;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// File upload errors which are raised by the web-server with <see cref="ITalraLioEventRelay{T}"/> via signal-r through <see cref="ITalraLioResponse{Exception}"/>
    /// </summary>
    public class FileUploadErrorEventArgument
    {
        /// <summary>
        /// Carries the error code, task title and local path of an upload that failed. Type is a
        /// plain int code here and is not bound to any enum.
        /// </summary>
        public TalraLio.Core.ErrorCode ErrorCode { get; set; }
        public string TaskTitle { get; set; }
        public string FilePath { get; set; }
        public int Type { get; set; }
    }
}
