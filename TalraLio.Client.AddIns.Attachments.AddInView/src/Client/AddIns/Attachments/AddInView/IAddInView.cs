namespace TalraLio.Client.AddIns.Attachments.AddInView
{
    using System;
    using System.AddIn.Pipeline;
    using System.Globalization;

    /// <summary>
    /// Add-In View interface
    /// </summary>
    [AddInBase]
    public interface IAddInView
    {
        /// <summary>
        /// Initialise the add-in view with a culture and a configuration
        /// </summary>
        /// <param name="culture">culture to use</param>
        /// <param name="config">config to run Add-In view on</param>
        void Initialise(CultureInfo culture, string config);

        /// <summary>
        /// Get the Id of the Add-In View
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Get the name of the AddInView
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description of the AddInView
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets a value indicating whether or not the IAddInView supports file attachments.
        /// </summary>
        bool IsFileAttachmentSupported { get; }

        /// <summary>
        /// Gets a value indicating whether or not the IAddInView supports linked attachments.
        /// </summary>
        bool IsLinkAttachmentSupported { get; }

        /// <summary>
        /// Gets a value indicating whether or not the IAddInView supports NRL linked attachments.
        /// </summary>
        bool IsNrlAttachmentSupported { get; }

        /// <summary>
        /// Gets a value, indicating if this add-in view requires configuration.
        /// </summary>
        bool RequiresConfig { get; }

        /// <summary>
        /// Close the Add-In View
        /// </summary>
        void Close();

        /// <summary>
        /// Add one or more file attachments.
        /// </summary>
        /// <param name="taskGuid">The task GUID.</param>
        /// <returns>
        /// The file attachments.
        /// </returns>
        IFileAttachment[] AddFiles(Guid taskGuid);

        /// <summary>
        /// Add one or more linked attachments.
        /// </summary>
        /// <param name="taskGuid">The task GUID.</param>
        /// <returns>
        /// The linked attachments.
        /// </returns>
        ILinkedAttachment[] AddLinks(Guid taskGuid);

        /// <summary>
        /// Add one or more NRL linked attachments.
        /// </summary>
        /// <param name="taskGuid">The task GUID.</param>
        /// <returns>
        /// The linked attachments.
        /// </returns>
        ILinkedAttachment[] AddNrlLinks(Guid taskGuid);

        /// <summary>
        /// Open the specified file attachment.
        /// </summary>
        /// <param name="fileAttachment">File attachment to open.</param>
        void OpenFile(IFileAttachment fileAttachment);

        /// <summary>
        /// Open the specified linked attachment.
        /// </summary>
        /// <param name="linkedAttachment">Linked attachment to open.</param>
        void OpenLink(ILinkedAttachment linkedAttachment);
    }
}
