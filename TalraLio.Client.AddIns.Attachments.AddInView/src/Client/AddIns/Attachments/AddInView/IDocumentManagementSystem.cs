using System.Collections.Generic;

namespace TalraLio.Client.AddIns.Attachments.AddInView
{
    /// <summary>
    /// Document management system.
    /// </summary>
    public interface IDocumentManagementSystem
    {
        /// <summary>
        /// Gets the file attachments.
        /// </summary>
        /// <returns>The file attachments.</returns>
        IEnumerable<IFileAttachment> GetFileAttachments();

        /// <summary>
        /// Gets the linked attachments.
        /// </summary>
        /// <returns>The linked attachments.</returns>
        IEnumerable<ILinkedAttachment> GetLinkedAttachments();
    }
}
