/*
 * Holds the custom scheme and redirect host that LoginInterceptor's default UriMatch pattern
 * matches.
 */
namespace TalraLio.Client.Module.Login
{
    internal class Native
    {
        public const string SchemeName = "bhapp";
        public const string RedirectHostName = "native.talralio.com";
        public const string CookieUrl = "https://native.desktop.talralio.com";
    }
}
