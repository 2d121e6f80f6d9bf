namespace TalraLio.Client.AddIns.Attachments.AddInView
{
    using System;
    using System.AddIn.Contract;
    using System.AddIn.Pipeline;

    /// <summary>
    /// A linked attachment which can be uploaded as part of a task or defect work item.
    /// </summary>
    [AddInBase]
    public interface ILinkedAttachment : IContract
    {
        /// <summary>
        /// Gets the unique file guid.
        /// </summary>
        Guid FileGuid { get; }

        /// <summary>
        /// Gets or sets the name of the file attachment.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Gets or sets the file path to the file attachment.
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the file extension of the file attachment.
        /// </summary>
        string Extension { get; set; }
    }
}
