/*
 * Holds HTTP header names as compile-time string constants. Standard names such as Location sit
 * beside custom X-prefixed ones for method override, total count, error code and accept language.
 */
using System.Net.Http;

namespace TalraLio.Module.Tasks
{
    internal static class HeaderNames
    {
        public const string Location = "Location";

        public const string HttpMethodOverride = "X-HTTP-Method-Override";

        public const string TotalCount = "X-Total-Count";

        public const string ApplicationErrorCode = "X-Application-Error-Code";

        public const string AccessControlExposeHeaders = "Access-Control-Expose-Headers";

        public const string AcceptLanguage = "X-Accept-Language";
    }
}
