/*
 * Converts a WebView2 method name into the HttpMethod enum, ignoring case, so "post" and "POST"
 * both give Post; an unmatched name throws ArgumentException.
 */
using TalraLio;
using System;

namespace TalraLio.Shared.WebBrowserControl
{
    public static class HttpMethodExtensions
    {
        public static HttpMethod AsHttpMethod(this string method)
        {
            if (Enum.TryParse<HttpMethod>(method, true, out var result))
            {
                return result;
            }

            throw new ArgumentException("Invalid HTTP method: " + method);
        }
    }
}
