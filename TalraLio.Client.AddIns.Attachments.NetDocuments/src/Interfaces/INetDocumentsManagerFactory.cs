/*
 * Creates the COM objects that NetDocumentsManager needs, so the manager works against interfaces
 * instead of activating COM classes itself.
 */
using NetDocuments.Client.COM;
using NetDocuments.Client.COM.Interfaces;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Interfaces
{
    internal interface INetDocumentsManagerFactory
    {
        IAuthorizationContext GetAuthorizationContext();
        /// <summary>
        /// The dialog and the service are both bound to the authorization context passed in.
        /// </summary>
        IDocumentOpenDialog GetDocumentOpenDialog(IAuthorizationContext authorizationContext);
        IExtensibilityService2 GetExtensibilityService(IAuthorizationContext authorizationContext);
        string PluginName { get; }
    }
}
