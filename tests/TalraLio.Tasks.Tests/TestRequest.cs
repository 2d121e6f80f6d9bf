using System;
using System.Collections.Generic;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Tasks.Tests
{
    // A web resource request as the browser control hands it to an interceptor.
    internal sealed class TestRequest : IWebResourceRequest
    {
        public TestRequest(HttpMethod method, string uri, string body = null)
        {
            Method = method;
            Uri = new Uri(uri);
            Body = body;
            Headers = new Dictionary<string, string>();
        }

        public Uri Uri { get; }
        public HttpMethod Method { get; }
        public string Body { get; }
        public Dictionary<string, string> Headers { get; }
    }
}
