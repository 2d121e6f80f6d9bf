/*
 * Converts between the library's types and WebView2's: JSON text to a result wrapper, cookies in
 * both directions, and response objects to WebView2 responses. The response converters flatten the
 * header dictionary into the single "Name: value" string, joined by CRLF, that
 * CreateWebResourceResponse takes. The overload with proxy headers is the one the request handler
 * in WebBrowser uses to apply one-shot headers from an interceptor's settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using TalraLio.Shared.WebBrowserControl;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace TalraLio.Shared.WebBrowserControl
{
    public static class ObjectExtensions
    {

        /// <summary>
        /// Blank, whitespace or null text gives a new JsonResult with nothing set. Parse errors
        /// thrown by JsonConvert are not caught here and reach the caller.
        /// </summary>
        public static JsonResult<T> Deserialize<T>(this string json, JsonSerializerSettings jsonSettings)
        {
            if (string.IsNullOrWhiteSpace(json))
                return new JsonResult<T>();

            var result = JsonConvert.DeserializeObject<T>(json, jsonSettings);

            return new JsonResult<T>()
            {
                Exception = null,
                Result = result,
            };
        }
    }

    public static class CookieExtensions
    {
        public static Cookie ToSystemNetCookie(this CoreWebView2Cookie cookie)
        {
            // System.Net.Cookie takes path before domain, while CreateCookie takes domain before
            // path. Only name, value, path and domain are carried over; expiry and the secure flag
            // are not.
            return new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain);
        }

        public static CoreWebView2Cookie ToCoreWebView2Cookie(this Cookie cookie, CoreWebView2CookieManager coreWebView2CookieManager)
        { 
            // The cookie is built by the given manager and not added to it; the caller must still
            // call AddOrUpdateCookie.
            var coreWebView2Cookie = coreWebView2CookieManager.CreateCookie(cookie.Name, cookie.Value, cookie.Domain, cookie.Path);
            coreWebView2Cookie.IsSecure = cookie.Secure;
            return coreWebView2Cookie;    
        }
    }
    public static class WebResourceResponseBaseExtensions
    {
        public static CoreWebView2WebResourceResponse ToCoreWebView2Response(this WebResourceResponse response, CoreWebView2Environment environment)
        {
            // WebView2 expects headers as one string; an empty string is sent when there are
            // none.
            return environment.CreateWebResourceResponse(response.Contents,
                                                         response.StatusCode,
                                                         response.ReasonPhrase,
                                                         response.Headers == null ? "" : string.Join("\r\n", response.Headers.Select(h => h.Key + ": " + h.Value)));
        }
        /// <summary>
        /// Proxy headers only override values for keys the response already has. Example: response
        /// {A: 1, B: 2} with proxy {B: 9, C: 3} yields "A: 1\r\nB: 9", and C is dropped. Only when
        /// the response has no headers are all proxy headers used as they stand.
        /// </summary>
        public static CoreWebView2WebResourceResponse ToCoreWebView2Response(this WebResourceResponse response, CoreWebView2Environment environment,
                                                                              Dictionary<string, string> proxyHeaders)
        {
            var responseHeaders = response.Headers;
            if (proxyHeaders != null)
            {
                if (responseHeaders == null)
                {
                    // A new dictionary is built from the proxy headers, so later changes to either
                    // one do not affect the other.
                    responseHeaders = new Dictionary<string, string>(proxyHeaders);
                }
                else
                {
                    foreach(var proxyHeader in proxyHeaders)
                    {
                        if (responseHeaders.ContainsKey(proxyHeader.Key))
                        {
                            responseHeaders[proxyHeader.Key] = proxyHeader.Value;
                        }
                    }
                }
            }

            // With no response headers and no proxy headers, the header string is empty.
            return environment.CreateWebResourceResponse(response.Contents,
                                                         response.StatusCode,
                                                         response.ReasonPhrase,
                                                         responseHeaders == null ? "" : string.Join("\r\n", responseHeaders.Select(h => h.Key + ": " + h.Value)));
        }
    }
}
