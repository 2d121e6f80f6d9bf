/*
 * Plain data holder for one task attachment: its identity, file location and type, owner and
 * source, order and version, the pending AttachmentOperation, and its timestamps.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;

    public class Attachment
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string Extension { get; set; }
        public int FileType { get; set; }
        public Guid SourceId { get; set; }
        public Guid OwnerId { get; set; }
        public bool IsLink { get; set; }
        public bool IsReadonly { get; set; }
        public int Order { get; set; }
        public short Version { get; set; }
        public AttachmentOperation Operation { get; set; }
        public byte AuxSubType { get; set; }
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Nullable, unlike CreatedAt, so an attachment may have no client-side creation time.
        /// </summary>
        public DateTime? ClientCreatedAt { get; set; }
        public string MessageId { get; set; }
        /// <summary>
        /// Nullable, so an unknown size can be told apart from zero.
        /// </summary>
        public long? Size { get; set; }
    }
}
