/*
 * Groups fixed string values for the login module: setting names, a cookie name, URI scheme names,
 * a loading page address and client identifier keys.
 */
namespace TalraLio.Client.Module.Login
{
    internal class Constants
    {
        public const string AuthorityAppSettingName = "STSAddress";
        public const string OpenIdConnectAppSettingName = "UseOpenIdConnect";
        public const string AuthorityCookieName = "idsrv";
        public const string DefaultSchemeName = "http";
        public const string ApiSchemeName = "https";
        /// <summary>
        /// Same value as Native.SchemeName and as the scheme in LoginInterceptor's default UriMatch
        /// pattern.
        /// </summary>
        public const string NativeSchemeName = "bhapp";
        public const string LoadingUrl = "http://talralio.client.loading/index.html";

    }

    internal class ClientIds
    {
        public const string Hub = "HUB_CLIENT_ID";
        public const string Now = "NOW_CLIENT_ID";
        public const string NowDesigner = "NOW_DESIGNER_CLIENT_ID";
        public const string CapMan = "CAPMAN_CLIENT_ID";
    }
}
