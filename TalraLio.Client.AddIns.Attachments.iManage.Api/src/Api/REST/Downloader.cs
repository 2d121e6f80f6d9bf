/*
 * Connects the API communicator to file access: it works out the library from a document ID,
 * fetches metadata, then downloads a document into memory and writes it to the temp folder under a
 * sanitised name. Both collaborators are injected, so this class does no network or disk work
 * directly. Download returns the saved name and full path, and the in-memory copy is disposed
 * before the method returns.
 */
using System.IO;
using System.Linq;
using TalraLio.Client.AddIns.Attachments.iManage.Api.Interfaces;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Diagnostics;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST
{
    public sealed class Downloader : IDownloader
    {
        private readonly IApiCommunicator _apiCommunicator;
        private readonly IFileAccessor _fileAccessor;

        public Downloader(IApiCommunicator apiCommunicator, IFileAccessor fileAccessor)
        {
            _apiCommunicator = apiCommunicator;
            _fileAccessor = fileAccessor;
        }

        /// <summary>
        /// The library is the part of the ID before the first '!', so "LIB!123" gives "LIB".
        /// </summary>
        public DocumentInfo GetDocumentInfo(string documentId)
        {
            var library = GetDocumentLibraryLocation(documentId);

            return _apiCommunicator.GetDocumentInfo(library, documentId);
        }

        public ImanageFileInfo Download(DocumentInfo document)
        {
            var downloadTo = _fileAccessor.GetTempPath();

            using (var download = _apiCommunicator.DownloadDocument(document))
            {
                // check that the specific file doesn't already exist within the select directory
                if (_fileAccessor.Exists(downloadTo))
                {
                    DiagnosticsTrace.Information("File with matching path detected, deleting");
                    _fileAccessor.Delete(downloadTo);
                }

                var saveToFilename = RemoveInvalidChars(download.FileName);
                var saveFilePath = Path.Combine(downloadTo, saveToFilename);
                using (var stream = _fileAccessor.CreateFile(saveFilePath))
                {
                    // The communicator leaves the memory stream positioned at its end after
                    // filling it, so it has to be rewound here or nothing would be copied.
                    download.Stream.Seek(0, SeekOrigin.Begin);
                    download.Stream.CopyTo(stream);

                    return new ImanageFileInfo(saveToFilename, saveFilePath);
                }
            }
        }

        #region Private Methods

        private string RemoveInvalidChars(string filename)
        {
            // Each invalid file name character becomes "_", so "a:b?.txt" splits into "a", "b" and
            // ".txt" and joins back as "a_b_.txt".
            return string.Join("_", filename.Split(Path.GetInvalidFileNameChars()));
        }

        private string GetDocumentLibraryLocation(string documentId)
        {
            // An ID without '!' comes back whole as element 0.
            var idComponents = documentId.Split(new[] { '!' });
            if (!idComponents.Any())
            {
                return string.Empty; // could not find the correct library key
            }

            return idComponents[0];
        }

        #endregion
    }
}
