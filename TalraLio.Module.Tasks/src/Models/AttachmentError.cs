/*
 * Pairs a file name with the AttachmentErrorCode reported for that file.
 */
namespace TalraLio.Module.Tasks.Models
{
    using TalraLio.NetCommon;

    public class AttachmentError
    {
        public string FileName { get; set; }
        public AttachmentErrorCode ErrorCode { get; set; }
    }
}
