namespace TalraLio.Client.AddIns.Attachments.Contract
{
    using System;
    using System.AddIn.Contract;
    using System.AddIn.Pipeline;

    /// <summary>
    /// This is the contract that any vendor add-in should implement.
    /// It is used as a common connection with the rest of the application
    /// </summary>
    [AddInContractAttribute]
    public interface IFileAttachmentContract : IContract
    {
        /// <summary>
        /// Gets the Guid of the file.
        /// </summary>
        /// <value>The file Guid.</value>
        Guid FileGuid { get; }
        
        /// <summary>
        /// Gets or sets the full name of the file.
        /// </summary>
        /// <value>The full name of the file.</value>
        string FileName { get; set; }

        /// <summary>
        /// Gets or sets the full file path and name.
        /// </summary>
        /// <example>C://path/filename.txt</example>
        /// <value>The file path.</value>
        string FilePath { get; set; }
        
        /// <summary>
        /// Gets or sets the extension.
        /// </summary>
        /// <example>csv</example>
        /// <value>The extension.</value>
        string Extension { get; set; }
    }
}
