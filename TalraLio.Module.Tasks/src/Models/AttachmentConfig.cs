/*
 * Attachment limits and add-in choices: the maximum file count and size, the available add-ins,
 * the default add-in id, and whether URLs are allowed.
 */
namespace TalraLio.Module.Tasks.Models
{
    public class AttachmentConfig
    {
        public int MaxFileCount { get; set; }
        public long MaxFileSize { get; set; }
        public AttachmentAddIn[] AddIns { get; set; }
        public System.Guid DefaultAddInId { get; set; }
        public bool AllowUrls { get; set; }
    }
}
