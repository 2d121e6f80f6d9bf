namespace TalraLio.Client.AddIns.Attachments.Contract
{
    using System;
    using System.AddIn.Contract;
    using System.AddIn.Pipeline;
    using System.Globalization;

    /// <summary>
    /// This is the contract that any vendor add-in should implement.
    /// It is used as a common connection with the rest of the application
    /// </summary>
    [AddInContractAttribute]
    public interface IAttachmentAddInContract : IContract
    {
        /// <summary>
        /// Initialises the specified culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="config">The config.</param>
        void Initialise(CultureInfo culture, string config);
        
        /// <summary>
        /// Gets the Unique Identifier for this Vendor Add-In. This Id should not coincide with any other vendor add-in Id i.e. there should be no other vendor add-in out there with this same Id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        Guid Id { get; }

        /// <summary>
        /// Gets the Name of the Vendor Add-In.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the Description of the Vendor Add-In. This description should describe the functionality of the add-in.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; }

        /// <summary>
        /// Gets a value indicating whether file attachments are supported by this attachments add-in.
        /// </summary>
        /// <value>
        ///   <c>true</c> if file attachments are supported; otherwise, <c>false</c>.
        /// </value>
        bool IsFileAttachmentSupported { get; }

        /// <summary>
        /// Gets a value indicating whether link attachments are supported by this attachments add-in.
        /// </summary>
        /// <value>
        ///   <c>true</c> if link attachments are supported; otherwise, <c>false</c>.
        /// </value>
        bool IsLinkAttachmentSupported { get; }

        /// <summary>
        /// Gets a value indicating whether 'Nrl' link attachments are supported by this attachments add-in.
        /// </summary>
        /// <value>
        ///   <c>true</c> if link attachments are supported; otherwise, <c>false</c>.
        /// </value>
        bool IsNrlAttachmentSupported { get; }

        /// <summary>
        /// Gets a value indicating whether this addin requires configurations.
        /// </summary>
        bool RequiresConfig { get; }

        /// <summary>
        /// Closes the vendor add-in. This will be called when the add-in is no longer needed.
        /// </summary>
        void Close();

        /// <summary>
        /// Adds the files.
        /// </summary>
        /// <param name="taskGuid">The task GUID.</param>
        /// <returns>array of IFileAttachmentContract  objects</returns>
        IFileAttachmentContract[] AddFiles(Guid taskGuid);

        /// <summary>
        /// Adds the links.
        /// </summary>
        /// <param name="taskGuid">The task GUID.</param>
        /// <returns>array of ILinkedAttachmentContract objects</returns>
        ILinkedAttachmentContract[] AddLinks(Guid taskGuid);

        /// <summary>
        /// Adds the NRL links.
        /// </summary>
        /// <param name="taskGuid">The task GUID.</param>
        /// <returns>array of ILinkedAttachmentContract objects</returns>
        ILinkedAttachmentContract[] AddNrlLinks(Guid taskGuid);

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <param name="fileAttachment">The IFileAttachmentContract file attachment.</param>
        void OpenFile(IFileAttachmentContract fileAttachment);

        /// <summary>
        /// Opens the link.
        /// </summary>
        /// <param name="linkedAttachment">The ILinkedAttachmentContract link attachment.</param>
        void OpenLink(ILinkedAttachmentContract linkedAttachment);
    }
}
