/*
 * Region-dependent credentials, document base URL and timeout, passed to the manager and the link
 * URL generator.
 */
namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Interfaces
{
    internal interface INetDocumentsConfiguration
    {
        string GetClientId();
        string GetClientSecret();
        string GetBaseUrl();
        int GetTimeout();
    }
}
