/*
 * Downloads chosen documents into the user's temp folder through a COM extensibility service and
 * yields each one as a file attachment. The constructor attaches DownloadEventHandler to
 * Download2ResultEvent. Download is an iterator: it starts one Download2 per document, then waits
 * on a static AutoResetEvent, up to the configured number of minutes, for the handler to store the
 * result. Documents are fetched one at a time, only as the caller advances the enumeration.
 * Dispose releases the COM service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Properties;
using NetDocuments.Client.COM;
using NetDocuments.Client.COM.Interfaces;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class Downloader : IDisposable
    {
        private IExtensibilityService2 _extensibilityService;
        private IDownloadEventArg _downloadOperationResult;
        /// <summary>
        /// Minutes to wait for each single document, not for the whole batch.
        /// </summary>
        private int _timeout;
        private static readonly AutoResetEvent DownloadDocumentResetEvent = new AutoResetEvent(false);

        private bool _isDisposed;

        [ExcludeFromCodeCoverage]
        internal Downloader(IExtensibilityService2 extensibilityService, int timeout)
        {
            _extensibilityService = extensibilityService;
            ((dynamic)extensibilityService).Download2ResultEvent += new Action<object, IDownloadEventArg>(DownloadEventHandler);
            _timeout = timeout;
        }

        private void DownloadEventHandler(object sender, IDownloadEventArg downloadEventArgs)
        {
            _downloadOperationResult = downloadEventArgs;
            DownloadDocumentResetEvent.Set();
        }

        internal IEnumerable<IFileAttachment> Download(IEnumerable<IDocumentInfo> documentsToDownload)
        {
            // Because Download is an iterator, this check and all downloads run only once the
            // caller starts enumerating, not when Download is called.
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(Downloader));
            }
            foreach (var documentInfo in documentsToDownload)
            {
                // Clears a leftover signal from a previous document or instance, since this static
                // event is shared by all Downloader objects.
                DownloadDocumentResetEvent.Reset();
                string tempFolder = Path.GetTempPath();
                _extensibilityService.Download2(tempFolder, documentInfo.Identifier, null, false, true);
                // Minutes become milliseconds, so a timeout of 5 gives 300000. WaitOne returns
                // false when that time passes without the handler firing.
                if (DownloadDocumentResetEvent.WaitOne((int)TimeSpan.FromMinutes(_timeout).TotalMilliseconds))
                {
                    // A cancelled download ends the enumeration as a cancel; any other nonzero result
                    // with an IOException. Attachments already yielded stay with the caller.
                    if (_downloadOperationResult.Result == 0)
                    {
                        // The attachment takes the file name reported in the download result and
                        // the local path where the file was written.
                        yield return new NetDocumentsFileAttachment(_downloadOperationResult.DocumentInfo.FileName, _downloadOperationResult.FilePath);
                    }
                    else if (_downloadOperationResult.Result == (int)ExtensibilityResult.OperationCanceled)
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        throw new IOException(string.Format("Download of {0} failed with result {1}.", documentInfo.FileName, _downloadOperationResult.Result));
                    }
                }
                else
                {
                    // A timeout ends the enumeration, so later documents are not attempted.
                    throw new TimeoutException(string.Format(Resources.ConnectionTimeoutError, documentInfo.FileName));
                }
            }
        }

        [ExcludeFromCodeCoverage]
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (_extensibilityService != null && Marshal.IsComObject(_extensibilityService))
                {
                    Marshal.ReleaseComObject(_extensibilityService);
                    _extensibilityService = null;
                }
                _isDisposed = true;
            }
        }

        [ExcludeFromCodeCoverage]
        ~Downloader()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
