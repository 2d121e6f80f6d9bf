using System.Collections.Generic;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Diagnostics;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal partial class ImanageHostViewModel
    {
        /// <summary>
        /// Downloads each selected document into the temp folder. Documents larger than the maximum
        /// accepted file size are not downloaded; their names go to TooLargeToBeDownloadedFiles.
        /// </summary>
        private void DownloadFiles(IEnumerable<string> fileIds)
        {
            var downloaded = new List<ImanageFileInfo>();
            var tooLarge = new List<string>();

            foreach (var fileId in fileIds)
            {
                var document = _downloader.Value.GetDocumentInfo(fileId);

                if (document.Size > _fileValidatorSettings.MaximumAcceptedFileSize)
                {
                    DiagnosticsTrace.Information("DownloadFiles: document exceeds the maximum accepted file size");
                    tooLarge.Add(document.NameExt);
                    continue;
                }

                downloaded.Add(_downloader.Value.Download(document));
            }

            DialogResult.SelectedFiles = downloaded.ToArray();
            DialogResult.TooLargeToBeDownloadedFiles = tooLarge.ToArray();
        }
    }
}
