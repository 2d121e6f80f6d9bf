/*
 * Drives one NetDocuments session. The constructor creates the authorization context and an
 * authenticator, LogIn signs in, and each Get call opens the document dialog and turns the
 * selection into file or link attachments. The selection passes between steps through
 * _selectedFiles, which GetDocuments writes and the caller reads straight after. LogIn must run
 * first, because the factory will not build the dialog or the extensibility service for an
 * unauthenticated context. After Dispose, any Get call throws ObjectDisposedException.
 */
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Interfaces;
using NetDocuments.Client.COM;
using NetDocuments.Client.COM.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class NetDocumentsManager : IDocumentManagementSystem, IDisposable
    {
        private readonly INetDocumentsConfiguration _configuration;
        private readonly INetDocumentsManagerFactory _netDocumentsFactory;
        /// <summary>
        /// Created once per manager and handed to the authenticator, the dialog and the
        /// extensibility service, so all of them share one context.
        /// </summary>
        private readonly IAuthorizationContext _authorizationContext;
        private Authenticator _authenticator;
        private DialogOpener _dialogOpener;
        private Downloader _downloader;
        /// <summary>
        /// Holds the last dialog selection and is overwritten on every Get call.
        /// </summary>
        private IEnumerable<IDocumentInfo> _selectedFiles;
        private bool _isDisposed;

        internal NetDocumentsManager(INetDocumentsManagerFactory netDocumentsFactory, INetDocumentsConfiguration netDocumentsConfiguration)
        {
            _netDocumentsFactory = netDocumentsFactory;
            // A null configuration is rejected here, before any COM object is created.
            _configuration = netDocumentsConfiguration ?? throw new ArgumentNullException("netDocumentsConfiguration");
            _authorizationContext = netDocumentsFactory.GetAuthorizationContext();
            _authenticator = new Authenticator(_authorizationContext, netDocumentsFactory.PluginName);
        }

        [ExcludeFromCodeCoverage]
        internal void LogIn()
        {
            // Credentials come from the configured region, so an unknown region throws
            // InvalidOperationException before any login attempt.
            _authenticator.LogIn(_configuration.GetClientId(), _configuration.GetClientSecret());
        }

        public IEnumerable<IFileAttachment> GetFileAttachments()
        {
            // GetDocuments runs outside the try, so a cancellation raised there reaches the caller
            // instead of becoming null here.
            GetDocuments();
            try
            {
                var extensibilityService = _netDocumentsFactory.GetExtensibilityService(_authorizationContext);
                // A new Downloader is created on each call and given the configured timeout.
                _downloader = new Downloader(extensibilityService, _configuration.GetTimeout());
                // ToList enumerates inside the try, so a cancellation raised while the sequence is
                // produced is still caught below.
                return _downloader.Download(_selectedFiles).ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        public IEnumerable<ILinkedAttachment> GetLinkedAttachments()
        {
            GetDocuments();
            try
            {
                // The generator receives the whole configuration, including the region's base URL,
                // along with the current selection.
                var linkedFileProcessor = new LinkedFileUrlGenerator(_configuration, _selectedFiles);

                return linkedFileProcessor.GetLinkedFiles().ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        private void GetDocuments()
        {
            // Disposal is checked here, so both Get methods fail fast once the manager is
            // disposed.
            if (_isDisposed)
            {
                throw new ObjectDisposedException("NetDocumentsManager");
            }

            var documentOpenDialog = _netDocumentsFactory.GetDocumentOpenDialog(_authorizationContext);
            // A new dialog wrapper is created on each call and stored so that Dispose can release
            // it.
            _dialogOpener = new DialogOpener(documentOpenDialog, _netDocumentsFactory.PluginName);

            _selectedFiles = _dialogOpener.SelectFiles();
        }

        [ExcludeFromCodeCoverage]
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_dialogOpener != null)
                    {
                        _dialogOpener.Dispose();
                        _dialogOpener = null;
                    }

                    if (_authenticator != null)
                    {
                        _authenticator.Dispose();
                        _authenticator = null;
                    }
                }

                _isDisposed = true;
            }
        }

        [ExcludeFromCodeCoverage]
        ~NetDocumentsManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Nothing is left for the finalizer once resources have been released.
            GC.SuppressFinalize(this);
        }
    }
}
