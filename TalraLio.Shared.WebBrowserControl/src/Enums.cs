/*
 * Defines the HTTP verbs and fallback modes the browser control uses to match and answer
 * intercepted requests, and turns WebView2's method strings into the enum.
 */
using Microsoft.Web.WebView2.Core;

namespace TalraLio.Shared.WebBrowserControl
{
    public enum HttpMethod
    {
        Get,
        Post,
        Put,
        Delete,
        Head,
        Patch,
        Options,
        Connect,
        Trace
    }

    /// <summary>
    /// Chosen when no request interceptor answers a request: NotFound answers with a 404, and
    /// PassThrough lets WebView2 load the resource itself.
    /// </summary>
    public enum DefaultBehaviour
    {
        NotFound,
        PassThrough
    }

    public static class HttpMethodExtensions
    {
        /// <summary>
        /// Compares case-insensitively, so "get", "Get" and "GET" all map to HttpMethod.Get.
        /// </summary>
        public static HttpMethod AsHttpMethod(this string method)
        {
            bool EqualsIgnoreCase(string a, string b)
            {
                return string.Equals(a, b, System.StringComparison.OrdinalIgnoreCase);
            }

            if      (EqualsIgnoreCase(method, "GET"))       return HttpMethod.Get;
            else if (EqualsIgnoreCase(method, "POST"))      return HttpMethod.Post;
            else if (EqualsIgnoreCase(method, "HEAD"))      return HttpMethod.Head;
            else if (EqualsIgnoreCase(method, "CONNECT"))   return HttpMethod.Connect;
            else if (EqualsIgnoreCase(method, "OPTIONS"))   return HttpMethod.Options;
            else if (EqualsIgnoreCase(method, "TRACE"))     return HttpMethod.Trace;
            else if (EqualsIgnoreCase(method, "PATCH"))     return HttpMethod.Patch;
            else if (EqualsIgnoreCase(method, "PUT"))       return HttpMethod.Put;
            else if (EqualsIgnoreCase(method, "DELETE"))    return HttpMethod.Delete;
            // Any other text, including null, falls through to default, which is HttpMethod.Get as
            // the enum's first member; an unknown verb therefore matches Get interceptors.
            return default;
        }
    }
}
