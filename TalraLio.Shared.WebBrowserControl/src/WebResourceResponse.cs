/*
 * Holds the status code, body stream and headers of a response produced by an interceptor, and
 * converts it to a WebView2 response object. The body comes either as a stream or as a string, and
 * a string is encoded as UTF-8 into a memory stream.
 */
using Microsoft.Web.WebView2.Core;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace TalraLio.Shared.WebBrowserControl
{
    public class WebResourceResponse
    {
        public HttpStatusCode Code { get; }
        public Stream Content { get; }
        public Dictionary<string, string> Headers { get; }

        // Read by WebResourceResponseBaseExtensions (Extensions.cs): the same status, body and reason phrase in WebView2's terms.
        public Stream Contents => Content;
        public int StatusCode => (int)Code;
        public string ReasonPhrase => "Intercepted by TalraLio WebBrowser control";

        /// <summary>
        /// Create(code) with no body resolves to this overload, since the string overload requires
        /// its content, and gives a response with a null stream. Create(code, null) would not
        /// compile, because both overloads accept null.
        /// </summary>
        public static WebResourceResponse Create(HttpStatusCode code, Stream content = null, Dictionary<string, string> headers = null)
        {
            return new WebResourceResponse(code, content, headers);
        }

        private WebResourceResponse(HttpStatusCode code, Stream content, Dictionary<string, string> headers = null)
        {
            Code = code;
            Content = content;
            Headers = headers ?? new Dictionary<string, string>();
        }

        public static WebResourceResponse Create(HttpStatusCode code, string content, Dictionary<string, string> headers = null)
        {
            return new WebResourceResponse(code, content, headers);
        }

        private WebResourceResponse(HttpStatusCode code, string content, Dictionary<string, string> headers = null)
        {
            Code = code;
            // A null string makes Encoding.GetBytes throw ArgumentNullException, while an empty
            // string gives an empty stream.
            Content = new MemoryStream(Encoding.UTF8.GetBytes(content));
            Headers = headers ?? new Dictionary<string, string>();
        }

        internal CoreWebView2WebResourceResponse ToCoreWebView2Response(CoreWebView2Environment environment, Dictionary<string, string> extraHeaders = null)
        {
            // The reason phrase is fixed and the header string passed here is empty; headers are
            // added afterwards through the response's Headers collection.
            var response = environment.CreateWebResourceResponse(
                Content,
                (int)Code,
                "Intercepted by TalraLio WebBrowser control",
                string.Empty
            );

            AddHeadersToWebResource(response, extraHeaders);
            return response;
        }

        private void AddHeadersToWebResource(CoreWebView2WebResourceResponse resource, Dictionary<string, string> extraHeaders)
        {
            foreach(var header in Headers)
            {
                resource.Headers.AppendHeader(header.Key, header.Value);
            }

            // The response's own headers are appended first and extraHeaders after them, so a name
            // present in both dictionaries is appended from each.
            if(extraHeaders != null)
            {
                foreach(var header in extraHeaders)
                {
                    resource.Headers.AppendHeader(header.Key, header.Value);
                }
            }
        }
    }
}
