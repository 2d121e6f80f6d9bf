/*
 * Activates the NetDocuments COM classes by ProgID and checks that they are registered.
 * GetAuthorizationContext creates a context, and the dialog and the extensibility service may only
 * be created for a context that has since logged in. Each of those is handed that same context.
 * IsNetDocumentsInstalled only tests registration and creates no objects.
 */
using TalraLio.Client.AddIns.Attachments.NetDocuments.Exceptions;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Interfaces;
using TalraLio.Client.AddIns.Common;
using NetDocuments.Client.COM;
using NetDocuments.Client.COM.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    [ExcludeFromCodeCoverage]
    internal sealed class NetDocumentsManagerFactory : INetDocumentsManagerFactory
    {
        /// <summary>
        /// ProgIDs resolved through the COM registry; IsNetDocumentsInstalled requires all three to
        /// resolve.
        /// </summary>
        private const string AuthorizationContextProgId = "NetDocuments.AuthorizationContext";
        private const string DocumentOpenDialogProgId = "NetDocuments.DocumentOpenDialog";
        private const string ExtensibilityServiceProgId = "NetDocuments.ExtensibilityService2";

        internal NetDocumentsManagerFactory(string pluginName)
        {
            PluginName = pluginName;
        }

        public string PluginName { get; private set; }

        public IAuthorizationContext GetAuthorizationContext()
        {
            // GetTypeFromProgID returns null for an unregistered ProgID, and CreateInstance then
            // throws ArgumentNullException. The install check made during Initialise keeps the
            // add-in from reaching this point in that state.
            var authorizationType = Type.GetTypeFromProgID(AuthorizationContextProgId);
            return (IAuthorizationContext)Activator.CreateInstance(authorizationType);
        }

        public IDocumentOpenDialog GetDocumentOpenDialog(IAuthorizationContext authorizationContext)
        {
            if (authorizationContext == null)
            {
                throw new ArgumentNullException("authorizationContext");
            }

            // Authentication is checked before any COM object is created, so calling this before
            // LogIn fails with the not-authenticated resource message.
            if (!authorizationContext.IsAuthenticated)
            {
                throw new AddInException(PluginName, ExceptionHelper.GenerateLoginExceptionMessage(ExtensibilityResult.extNotAuthenticated));
            }

            var dialogType = Type.GetTypeFromProgID(DocumentOpenDialogProgId);
            var dialogOpener = (IDocumentOpenDialog)Activator.CreateInstance(dialogType);
            // The new dialog is given the same context that was checked above.
            dialogOpener.SetAuthorizationContext(authorizationContext);

            return dialogOpener;
        }

        public IExtensibilityService2 GetExtensibilityService(IAuthorizationContext authorizationContext)
        {
            if (authorizationContext == null)
            {
                throw new ArgumentNullException("authorizationContext");
            }

            if (!authorizationContext.IsAuthenticated)
            {
                // Same guard and message as for the dialog.
                throw new AddInException(PluginName, ExceptionHelper.GenerateLoginExceptionMessage(ExtensibilityResult.extNotAuthenticated));
            }

            var extService = Type.GetTypeFromProgID(ExtensibilityServiceProgId);
            var extensibilityService = (IExtensibilityService2)Activator.CreateInstance(extService);
            extensibilityService.SetAuthorizationContext(authorizationContext);

            return extensibilityService;
        }

        /// <summary>
        /// Any exception during the lookup counts as not installed.
        /// </summary>
        public static bool IsNetDocumentsInstalled()
        {
            try
            {
                var authorizationType = Type.GetTypeFromProgID(AuthorizationContextProgId);
                var documentOpenDialogType = Type.GetTypeFromProgID(DocumentOpenDialogProgId);
                var extensibilityServiceType = Type.GetTypeFromProgID(ExtensibilityServiceProgId);

                // All three must resolve; a single missing ProgID reports the whole integration as
                // unavailable.
                return authorizationType != null && documentOpenDialogType != null && extensibilityServiceType != null;
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
