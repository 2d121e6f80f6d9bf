/*
 * Owns a downloaded file's name and the in-memory content stream that ApiCommunicator hands over.
 * Dispose disposes the stream once, with a flag so repeat calls do nothing; the finalizer does the
 * same if Dispose is never called, and Dispose suppresses it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    public sealed class DownloadedDocument : IDisposable
    {
        private bool isDisposed;

        public DownloadedDocument(string fileName, MemoryStream stream)
        {
            FileName = fileName;
            Stream = stream;
        }

        public string FileName { get; }

        public MemoryStream Stream { get; }

        #region IDisposable

        [ExcludeFromCodeCoverage]
        private void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                Stream.Dispose();

                isDisposed = true;
            }
        }

        [ExcludeFromCodeCoverage]
        ~DownloadedDocument()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
