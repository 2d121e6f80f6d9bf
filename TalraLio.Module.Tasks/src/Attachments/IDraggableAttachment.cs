namespace TalraLio.Client.Common.Infrastructure.Attachments.ViewModel
{
    using System;

    /// <summary>
    /// The holder of draggable attachments (DraggableAttachment.Container). Used only by 066.
    /// </summary>
    public interface IAttachmentContainer
    {
    }

    /// <summary>
    /// An attachment that can be dragged out of a task window (066 DraggableAttachment): its
    /// identity and file, and its bytes produced on demand for the drop target.
    /// </summary>
    public interface IDraggableAttachment
    {
        Guid Id { get; set; }
        string FileName { get; set; }
        short FileVersion { get; set; }
        int? FileType { get; set; }
        string FilePath { get; set; }
        bool IsSelected { get; set; }
        IAttachmentContainer Container { get; }
        bool IsValid { get; }
        bool ConfirmCopy();
        byte[] GetAttachmentBytes();
        void SetSingleAttachment();
    }
}
