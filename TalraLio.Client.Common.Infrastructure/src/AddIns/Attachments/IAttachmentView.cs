using System;

namespace TalraLio.Client.Common.Infrastructure.AddIns.Attachments
{
    /// <summary>
    /// The host's view of an attachment file (what the validator and the add-in pipeline read).
    /// </summary>
    public interface IAttachmentView
    {
        Guid FileGuid { get; }

        string FileName { get; set; }

        string FilePath { get; set; }

        string Extension { get; set; }

        long? FileSize { get; set; }
    }

    /// <summary>
    /// An attachment held as a file.
    /// </summary>
    public interface IFileAttachmentView : IAttachmentView
    {
    }

    /// <summary>
    /// An attachment held as a link to a document elsewhere.
    /// </summary>
    public interface ILinkedAttachmentView : IAttachmentView
    {
    }
}
