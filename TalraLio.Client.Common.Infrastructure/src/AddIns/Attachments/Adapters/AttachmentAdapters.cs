using System;

namespace TalraLio.Client.Common.Infrastructure.AddIns.Attachments.Adapters
{
    /// <summary>
    /// The host's own copy of a file attachment: made by the host, or copied from what an add-in
    /// returned, so the add-in's object is not held after the call.
    /// </summary>
    public class FileAttachmentHost : IFileAttachmentHost
    {
        public FileAttachmentHost()
        {
        }

        public FileAttachmentHost(IAttachmentView attachment)
        {
            if (attachment == null)
            {
                throw new ArgumentNullException(nameof(attachment));
            }

            FileGuid = attachment.FileGuid;
            FileName = attachment.FileName;
            FilePath = attachment.FilePath;
            Extension = attachment.Extension;
            FileSize = attachment.FileSize;
        }

        public Guid FileGuid { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string Extension { get; set; }

        public long? FileSize { get; set; }
    }

    /// <summary>
    /// A host file attachment shown to an add-in as its file view; reads and writes go to the host
    /// attachment.
    /// </summary>
    public class FileAttachmentHostView : IFileAttachmentView
    {
        private readonly IFileAttachmentHost _attachment;

        public FileAttachmentHostView(IFileAttachmentHost attachment)
        {
            _attachment = attachment ?? throw new ArgumentNullException(nameof(attachment));
        }

        public Guid FileGuid => _attachment.FileGuid;

        public string FileName
        {
            get => _attachment.FileName;
            set => _attachment.FileName = value;
        }

        public string FilePath
        {
            get => _attachment.FilePath;
            set => _attachment.FilePath = value;
        }

        public string Extension
        {
            get => _attachment.Extension;
            set => _attachment.Extension = value;
        }

        public long? FileSize
        {
            get => _attachment.FileSize;
            set => _attachment.FileSize = value;
        }
    }

    /// <summary>
    /// A link attachment made by the host (e.g. from a URL the user entered).
    /// </summary>
    public class LinkedAttachment : ILinkedAttachmentView
    {
        public Guid FileGuid { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string Extension { get; set; }

        public long? FileSize { get; set; }
    }
}
