using System;
using System.Globalization;

namespace TalraLio.Client.Common.Infrastructure.AddIns.Attachments
{
    /// <summary>
    /// An attachments add-in as the client uses it: what it supports, and its file and link
    /// actions.
    /// </summary>
    public interface IAttachmentsAddIn
    {
        Guid Id { get; }

        string Name { get; }

        string Description { get; }

        bool IsFileAttachmentSupported { get; }

        bool IsLinkAttachmentSupported { get; }

        bool IsNrlAttachmentSupported { get; }

        bool RequiresConfig { get; }

        void Initialise(CultureInfo culture);

        void Close();

        IFileAttachmentHost[] AddFiles(Guid taskGuid);

        ILinkedAttachmentView[] AddLinks(Guid taskGuid);

        ILinkedAttachmentView[] AddNrlLinks(Guid taskGuid);

        void OpenFile(IFileAttachmentHost fileAttachment, bool throwOnError = false);

        void OpenLink(ILinkedAttachmentView linkedAttachment, bool throwOnError = false);
    }

    /// <summary>
    /// A file attachment on the host side of the add-in pipeline.
    /// </summary>
    public interface IFileAttachmentHost : IAttachmentView
    {
    }

    /// <summary>
    /// Finds, starts and shuts down the attachments add-ins.
    /// </summary>
    public interface IAttachmentAddInHost : TalraLio.Client.AddIns.Common.IAddinHost<IAttachmentsAddIn>
    {
    }
}
