/*
 * Defines what a host can ask of an attachment add-in: setup with a culture and a configuration
 * string, capability flags, and methods that add or open file and linked attachments.
 */
using System;
using System.Globalization;
using TalraLio.Client.AddIns.Common;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;

namespace TalraLio.Client.AddIns.Attachments.HostView
{
    public interface IAttachmentAddInHostView : IHostView
    {
        void Initialise(CultureInfo culture, string config);

        string Description { get; }
        bool IsFileAttachmentSupported { get; }
        bool IsLinkAttachmentSupported { get; }
        bool IsNrlAttachmentSupported { get; }
        bool RequiresConfig { get; }

        /// <summary>
        /// Results are arrays, so one call can return several attachment views for the given task.
        /// </summary>
        IFileAttachmentView[] AddFiles(Guid taskGuid);

        ILinkedAttachmentView[] AddLinks(Guid taskGuid);

        ILinkedAttachmentView[] AddNrlLinks(Guid taskGuid);

        void OpenFile(IFileAttachmentView fileAttachment);

        void OpenLink(ILinkedAttachmentView linkedAttachment);
    }
}
