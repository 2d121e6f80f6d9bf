/*
 * Fixed display labels, one public const string per source that a dictation can come from. Because
 * these are const, their values are copied into any calling assembly when it compiles, so changing
 * a label only reaches callers that are rebuilt.
 */
namespace TalraLio.Core
{
    public class DictationSourceStrings
    {
        public const string Unknown = "Unknown";
        public const string EmailGateway = "Email Gateway";
        public const string WindowsMobile = "Mobile Device";
        public const string BlackBerry = "BlackBerry";
        public const string TalraLioGo = "TalraLio Go";
        public const string Android = "Android";
        public const string iPhone = "iPhone";
        public const string BlackBerry10 = "BlackBerry 10";
        public const string WindowsPhone = "Windows Phone";
        public const string TalraLioGoForWindows = "TalraLio Go for Windows";
        public const string TalraLioGoForWindowsPhone = "TalraLio Go for Windows Phone";
        public const string Hub = "TalraLio Hub";
        public const string MobileAPI = "Mobile Gateway API";
    }
}
