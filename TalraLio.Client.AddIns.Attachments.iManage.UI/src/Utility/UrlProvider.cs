/*
 * Builds iManage URLs from the configured server address. The token, file-picker and API-info URLs
 * are fixed in the constructor, while login and document URLs are formatted on each call. There
 * are two login forms: an authorization-code request under /auth and a token-response request
 * under /login. Both ask for scope user and carry the caller's state value.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal class UrlProvider : IUrlProvider
    {
        /// <summary>
        /// OAuth authorization-code request. The code it returns is exchanged at TokenEndpoint.
        /// </summary>
        private const string LoginUrlTemplate = "{0}/auth/oauth2/authorize?response_type=code&client_id={1}&scope=user&redirect_uri={2}&state={3}";
        /// <summary>
        /// Legacy request with response_type=token, which returns the token directly.
        /// </summary>
        private const string LegacyLoginUrlTemplate = "{0}/login/oauth2/authorize?response_type=token&client_id={1}&scope=user&redirect_uri={2}&state={3}";
        private const string TokenEndpointTemplate = "{0}/auth/oauth2/token";
        private const string DialogUrlTemplate = "{0}/dialogs/file-picker/?mode=open&multiselect=true&types=document,email,document_shortcut";
        private const string DocumentUrlTemplate = "{0}/work/link/d/{1}";
        private const string ApiInfoTemplate = "{0}/work/api";
        private readonly ISettingsProvider _settingsProvider;

        public UrlProvider(ISettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException("settingsProvider");

            // Server is read once here for these three URLs, while the Get methods read it again
            // on every call.
            TokenEndpoint = string.Format(TokenEndpointTemplate, settingsProvider.Server);
            FilePickerDialogUrl = string.Format(DialogUrlTemplate, settingsProvider.Server);
            ApiInfoUrl = string.Format(ApiInfoTemplate, settingsProvider.Server);
        }

        public string TokenEndpoint { get; }

        public string FilePickerDialogUrl { get; }

        public string ApiInfoUrl { get; }

        public string GetLegacyLoginUrl(string state)
        {
            // Only the redirect URI is percent-escaped. The client id and state go in as given, so
            // they need to be URL-safe already.
            return string.Format(LegacyLoginUrlTemplate, _settingsProvider.Server, _settingsProvider.ClientId, Uri.EscapeDataString(_settingsProvider.RedirectUri), state);
        }

        public string GetLoginUrl(string state)
        {
            return string.Format(LoginUrlTemplate, _settingsProvider.Server, _settingsProvider.ClientId, Uri.EscapeDataString(_settingsProvider.RedirectUri), state);
        }

        public string GetDocumentUrl(string docId)
        {
            // Example: server S and id 42 give S/work/link/d/42. The id is not escaped.
            return string.Format(DocumentUrlTemplate, _settingsProvider.Server, docId);
        }
    }
}
