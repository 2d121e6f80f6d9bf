/*
 * Describes one attachment add-in and which kinds of attachment it accepts, with a separate flag
 * each for files, links and Nrl attachments.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;

    public class AttachmentAddIn
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsFileAttachmentSupported { get; set; }

        public bool IsLinkAttachmentSupported { get; set; }

        public bool IsNrlAttachmentSupported { get; set; }
    }
}
