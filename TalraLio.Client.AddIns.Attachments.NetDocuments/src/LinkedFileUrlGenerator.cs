/*
 * Builds link attachments for the selected documents instead of downloading them, lazily yielding
 * one per document as the caller enumerates.
 */
using System.Collections.Generic;
using System.IO;
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Interfaces;
using NetDocuments.Client.COM.Interfaces;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class LinkedFileUrlGenerator
    {
        private readonly IEnumerable<IDocumentInfo> _selectedFiles;
        private readonly INetDocumentsConfiguration _configuration;

        internal LinkedFileUrlGenerator(INetDocumentsConfiguration configuration, IEnumerable<IDocumentInfo> selectedFiles)
        {
            _configuration = configuration;
            _selectedFiles = selectedFiles;
        }

        internal IEnumerable<ILinkedAttachment> GetLinkedFiles()
        {
            foreach (var documentInfo in _selectedFiles)
            {
                // The URL is the configured base URL with the identifier appended as is, with no
                // separator added.
                var fileUrl = _configuration.GetBaseUrl() + documentInfo.Identifier;
                // For "brief.docx" this gives ".docx", and a name with no extension gives an empty
                // string.
                var fileExtension = Path.GetExtension(documentInfo.FileName);
                yield return new NetDocumentsLinkedAttachment(documentInfo.FileName, fileUrl, fileExtension);
            }
        }
    }
}
