/*
 * Exposes NetDocuments as an attachment source to the add-in pipeline host. Initialise parses the
 * configuration and records whether the required COM classes are registered, and AddFiles and
 * AddLinks must come after it. Each Add call builds a fresh NetDocumentsManager, logs in, lets the
 * user pick documents and disposes the manager before returning. Cancellation and an empty
 * selection both return null, while missing COM registration returns an empty array. Any other
 * failure during login or selection shows a message box and is rethrown wrapped in AddInException.
 */
using System;
using System.AddIn;
using System.AddIn.Pipeline;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Properties;
using TalraLio.Client.AddIns.Common;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    /// <summary>
    /// The System.AddIn pipeline discovers this class through the AddIn attribute, and the same
    /// constants back Name and Description so the values stay identical.
    /// </summary>
    [AddIn(PluginName, Description = PluginDescription)]
    [ExcludeFromCodeCoverage]
    public class NetDocumentsAddIn : AddInView.IAddInView
    {
        private const string PluginName = "NetDocuments Plugin";
        private const string PluginDescription = "NetDocuments Plugin for TalraLio";
        private NetDocumentsConfiguration _configuration;
        private bool _ndOfficeInstalled;

        /// <summary>
        /// A fixed GUID, so the add-in keeps the same identity every time it is loaded.
        /// </summary>
        public Guid Id { get; } = new Guid("A71682C3-2EED-4603-BC76-C6349327F12F");

        public string Name => PluginName;

        public string Description => PluginDescription;

        public bool IsFileAttachmentSupported => true;

        public bool IsLinkAttachmentSupported => true;

        public bool IsNrlAttachmentSupported => false;

        /// <summary>
        /// The host is expected to pass configuration text, and Initialise rejects blank text.
        /// </summary>
        public bool RequiresConfig => true;

        public IFileAttachment[] AddFiles(Guid taskGuid)
        {
            // A missing or failed Initialise leaves _ndOfficeInstalled false, so this check stops
            // the call before a manager could be built with a null configuration.
            if (!ValidateNdOfficeInstall())
            {
                return Array.Empty<IFileAttachment>();
            }

            // The using block disposes the manager on return and on throw alike, which releases
            // its dialog wrapper and authenticator.
            using (var documentManagementSystem = new NetDocumentsManager(new NetDocumentsManagerFactory(PluginName), _configuration))
            {
                try
                {
                    // LogIn must come before selection, because the factory refuses to create the
                    // document dialog for an unauthenticated context.
                    documentManagementSystem.LogIn();
                    var fileAttachments = documentManagementSystem.GetFileAttachments();

                    // An empty or null result becomes null, the same answer as a cancelled dialog.
                    // For example, choosing zero files returns null, not an empty array.
                    return fileAttachments?.Any() == true ? fileAttachments.ToArray() : null;
                }
                catch (OperationCanceledException)
                {
                    // return null to let the calling client knows nothing has been defined
                    return null;
                }
                catch (Exception ex)
                {
                    // The user sees the error here, and the caller then receives it wrapped in
                    // AddInException tagged with the plugin name.
                    ShowErrorMessage(ex);
                    throw new AddInException(PluginName, ex);
                }
            }
        }

        public ILinkedAttachment[] AddLinks(Guid taskGuid)
        {
            if (!ValidateNdOfficeInstall())
            {
                return Array.Empty<ILinkedAttachment>();
            }

            using (var documentManagementSystem = new NetDocumentsManager(new NetDocumentsManagerFactory(PluginName), _configuration))
            {
                try
                {
                    documentManagementSystem.LogIn();
                    var linkedAttachments = documentManagementSystem.GetLinkedAttachments();

                    // Same shape as AddFiles: a non-empty result becomes an array, and an empty or
                    // null result becomes null.
                    return linkedAttachments?.Any() == true ? linkedAttachments.ToArray() : null;
                }
                catch (OperationCanceledException)
                {
                    // return null to let the calling client knows nothing has been defined
                    return null;
                }
                catch (Exception ex)
                {
                    ShowErrorMessage(ex);
                    throw new AddInException(PluginName, ex);
                }
            }
        }

        public ILinkedAttachment[] AddNrlLinks(Guid taskGuid)
        {
            // IsNrlAttachmentSupported is false, so there is never anything to return.
            return null;
        }

        public void Close()
        { }

        /// <summary>
        /// Must succeed before AddFiles or AddLinks will do any work. The config is JSON such as
        /// {"region":2,"timeout":5}. It is lowercased before parsing, so the casing of keys in the
        /// text does not matter.
        /// </summary>
        public void Initialise(CultureInfo culture, string config)
        {
            // the configuration is mandatory for this AddIn because it has to retrieve the NetDocuments Region
            if (string.IsNullOrWhiteSpace(config))
            {
                throw new AddInException(PluginName, new ArgumentException("No NetDocuments AddIn configuration was found. Please ensure that a configuration for Region is set."));
            }

            try
            {
                // make sure that everything defined in the configuration is lowercase
                _configuration = new NetDocumentsConfiguration(config.ToLower());
            }
            catch (Exception)
            {
                // Malformed JSON, a missing or null region and any other parse error all end here
                // and surface as one generic ArgumentException.
                throw new AddInException(PluginName, new ArgumentException("An error occurred retrieving the configuration passed in. Please ensure that it is a setting for Region with a valid value."));
            }

            // This is set only after the configuration has parsed, so the flag stays false
            // whenever Initialise throws.
            _ndOfficeInstalled = NetDocumentsManagerFactory.IsNetDocumentsInstalled();
        }

        public void OpenFile(IFileAttachment fileAttachment)
        {
            // Relies on shell execution of the stored path, which opens it with the application
            // registered for its type.
            System.Diagnostics.Process.Start(fileAttachment.FilePath);
        }

        public void OpenLink(ILinkedAttachment linkedAttachment)
        {
            // Uses the same shell execution as OpenFile, applied to the link's stored path.
            System.Diagnostics.Process.Start(linkedAttachment.FilePath);
        }

        private static void ShowErrorMessage(Exception ex)
        {
            // Prefers the inner exception's message, then the exception's own message, then
            // UnspecifiedError. The chosen text fills the UnhandledException resource format.
            var errorMessage = string.Format(Resources.UnhandledException, ex?.InnerException?.Message ?? ex?.Message ?? Resources.UnspecifiedError);
            System.Windows.MessageBox.Show(errorMessage, Resources.PluginName);
        }

        private bool ValidateNdOfficeInstall()
        {
            if (!_ndOfficeInstalled)
            {
                // The warning appears on every Add call while the COM classes are missing, not
                // once at Initialise.
                System.Windows.MessageBox.Show($"The ndOffice application was not found, this is required for the NetDocument AddIn.", Resources.PluginName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }

            return _ndOfficeInstalled;
        }
    }
}
