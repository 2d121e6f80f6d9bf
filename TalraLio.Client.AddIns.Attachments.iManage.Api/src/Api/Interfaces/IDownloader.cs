namespace TalraLio.Client.AddIns.Attachments.iManage.Api.Interfaces
{
    using System.Diagnostics.CodeAnalysis;
    using Common;

    /// <summary>
    /// Contains the interface used to download files
    /// </summary>
    [SuppressMessage("Design", "CA1040:Avoid empty interfaces", Justification = "Shared interface for all attachment NI")]
    public interface IDownloader
    {
        /// <summary>
        /// Downloads a file using the information provided
        /// </summary>
        /// <param name="document">Required file information as defined in the CAS</param>
        /// <returns>Information about where the file was placed.</returns>
        ImanageFileInfo Download(DocumentInfo document);

        /// <summary>
        /// Gets the document information about the document ID.
        /// This accesses the iManage API for information.
        /// </summary>
        /// <param name="documentId">The ID for the document</param>
        /// <returns>The metadata for the document</returns>
        DocumentInfo GetDocumentInfo(string documentId);
    }
}
