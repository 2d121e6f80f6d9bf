/*
 * Holds fetched attachments and per-file errors. Both arrays start empty rather than null, so an
 * unset result enumerates as nothing.
 */
namespace TalraLio.Module.Tasks.Models
{
    public class GetAttachmentsResult
    {
        public Attachment[] Attachments { get; set; } = new Attachment[0];

        public AttachmentError[] Errors { get; set; } = new AttachmentError[0];
    }
}
