namespace TalraLio.Client.AddIns.Attachments.iManage.Api.Interfaces
{
    using Common;

    /// <summary>
    /// Defines the interface for communicating with the API
    /// </summary>
    public interface IApiCommunicator
    {
        /// <summary>
        /// Downloads the specified document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>Information about what was downloaded.</returns>
        DownloadedDocument DownloadDocument(DocumentInfo document);

        /// <summary>
        /// Gets the document information.
        /// </summary>
        /// <param name="library">The library.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <returns>The meta data for the document</returns>
        DocumentInfo GetDocumentInfo(string library, string documentId);
    }
}
