/*
 * Builds the server URLs; both login builders embed the state that the strategies later check
 * against the redirect.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal interface IUrlProvider
    {
        string TokenEndpoint { get; }

        string FilePickerDialogUrl { get; }

        string ApiInfoUrl { get; }

        string GetLegacyLoginUrl(string state);

        string GetLoginUrl(string state);

        string GetDocumentUrl(string docId);
    }
}
