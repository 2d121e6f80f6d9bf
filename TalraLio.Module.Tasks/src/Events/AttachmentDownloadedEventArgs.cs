/*
 * Payload for the attachment-downloaded event: an attachment id and a file path.
 */
using System;

namespace TalraLio.Module.Tasks.Events
{
    public class AttachmentDownloadedEventArgs
    {
        public Guid AttachmentId { get; set; }
        
        public string FilePath { get; set; }
    }
}
