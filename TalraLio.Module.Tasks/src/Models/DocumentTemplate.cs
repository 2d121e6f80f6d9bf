/*
 * Holds an open Open XML word-processing document together with its file path and a set of its
 * elements. The template owns the document: disposing the template disposes the document as well.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;
    using System.Collections.Generic;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;

    internal class DocumentTemplate : IDisposable
    {
        private bool _disposed;

        internal WordprocessingDocument Document { get; set; }

        internal string FilePath { get; set; }

        internal IEnumerable<OpenXmlElement> Sections { get; set; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so the document is disposed at most once.
            if (this._disposed)
            {
                return;
            }

            // If Document was never set, there is nothing to release; the template is still marked
            // as disposed.
            if (disposing && this.Document != null)
            {
                this.Document.Dispose();
            }

            this._disposed = true;
        }
    }
}
