/*
 * Copies a WebView2 request into a read-only snapshot holding the URI, the parsed method, a UTF-8
 * body string and the headers.
 */
using TalraLio;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TalraLio.Shared.WebBrowserControl
{
    internal class WebResourceRequest : IWebResourceRequest
    {
        public Uri Uri { get; }
        public HttpMethod Method { get; }
        public string Body { get; }
        public Dictionary<string, string> Headers { get; }

        internal WebResourceRequest(CoreWebView2WebResourceRequest request)
        {
            this.Uri = new Uri(request.Uri);
            // An unknown method name throws ArgumentException from AsHttpMethod, so the request
            // object is never built.
            this.Method = request.Method.AsHttpMethod();

            if (request.Content != null)
            {
                byte[] buffer = new byte[request.Content.Length];
                request.Content.Read(buffer, 0, (int)request.Content.Length);
                
                Body = Encoding.UTF8.GetString(buffer);
            }
            else
            {
                // Body is empty, not null, when the request has no content.
                Body = string.Empty;
            }

            // ToDictionary throws if two headers share the same key.
            Headers = request.Headers.ToDictionary(h => h.Key, h => h.Value);

        }
    }
}
