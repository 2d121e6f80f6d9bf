/*
 * Shows the document service's file picker through a COM dialog and returns the chosen documents,
 * blocking until the dialog reports back. The constructor attaches SelectEventHandler to
 * SelectResultEvent. SelectFiles resets a static AutoResetEvent, opens the dialog and waits for
 * the handler. The handler stores the result code and the document list, then sets the event.
 * Success returns the stored list, a cancel throws OperationCanceledException, and any other code
 * throws AddInException. Dispose releases the COM dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Exceptions;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Properties;
using TalraLio.Client.AddIns.Common;
using NetDocuments.Client.COM;
using NetDocuments.Client.COM.Interfaces;


namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class DialogOpener : IDisposable
    {
        private IDocumentOpenDialog _documentOpenDialog;
        private ExtensibilityResult _selectFileOperationResult;
        private IEnumerable<IDocumentInfo> _selectedFiles;
        /// <summary>
        /// Static, so the signal is shared by every DialogOpener instance in the process.
        /// </summary>
        private static readonly AutoResetEvent OpenDocumentsAutoResetEvent = new AutoResetEvent(false);
        private string _pluginName;

        private bool _isDisposed;

        [ExcludeFromCodeCoverage]
        internal DialogOpener(IDocumentOpenDialog documentOpenDialog, string pluginName)
        {
            _documentOpenDialog = documentOpenDialog;
            ((dynamic)documentOpenDialog).SelectResultEvent += new Action<object, ISelectEventArg>(SelectEventHandler);
            _pluginName = pluginName;
        }

        private void SelectEventHandler(object sender, ISelectEventArg selectEventArgs)
        {
            _selectFileOperationResult = (ExtensibilityResult) selectEventArgs.Result;
            
            // OfType drops entries that are not IDocumentInfo, and ToList copies the rest so the
            // list stays readable after the event returns. When no documents are reported, the
            // field keeps its earlier value, which is null until a list has arrived.
            if (selectEventArgs.SelectedDocuments != null)
            {
                _selectedFiles = selectEventArgs.SelectedDocuments.OfType<IDocumentInfo>().ToList();
            }
            OpenDocumentsAutoResetEvent.Set();
        }

        internal IEnumerable<IDocumentInfo> SelectFiles()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(DialogOpener));
            }
            // Clears a leftover signal so that WaitOne waits for this dialog's own result.
            OpenDocumentsAutoResetEvent.Reset();
  
            var currentProcess = Process.GetCurrentProcess();
            // MainWindowHandle is IntPtr.Zero when the process has no main window, and that value
            // is passed on to Select unchanged.
            IntPtr? handle = currentProcess?.MainWindowHandle;
            _documentOpenDialog.Select(Resources.SelectFilesToAttach, Resources.SelectFiles, null, true, handle, true, false);
            OpenDocumentsAutoResetEvent.WaitOne();
           
            if (_selectFileOperationResult == ExtensibilityResult.Success)
            {
                return _selectedFiles;
            }
            if (_selectFileOperationResult == ExtensibilityResult.OperationCanceled)
            {
                throw new OperationCanceledException();
            }
            // The raw result code goes into the message as an integer, so codes without a named
            // case still show.
            throw new AddInException(_pluginName, string.Format(Resources.DocumentSelectionError, (int)_selectFileOperationResult));
        }

        [ExcludeFromCodeCoverage]
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (_documentOpenDialog != null && Marshal.IsComObject(_documentOpenDialog))
                {
                    Marshal.ReleaseComObject(_documentOpenDialog);
                    _documentOpenDialog = null;
                }
                _isDisposed = true;
            }
        }

        [ExcludeFromCodeCoverage]
        ~DialogOpener()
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
