/*
 * Four abstract bases for the interceptor interfaces, each holding a regex in UriMatch. Each has a
 * Match method that returns the interceptor itself when it applies and null otherwise. Request and
 * response interceptors also require the HTTP method to be in Methods, while certificate-error and
 * source-changed interceptors match on the URI alone. Subclasses supply the handling method, and
 * all but the certificate-error base also supply WebView2 settings.
 */
using TalraLio;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TalraLio.Shared.WebBrowserControl
{
    public abstract class RequestInterceptorBase : IWebViewRequestInterceptor
    {
        public abstract string UriMatch { get; set; }
        public abstract Webview2Settings GetWebViewSettings();

        public abstract HttpMethod[] Methods { get; }

        public abstract Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer);

        public virtual IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (Regex.IsMatch(uriToMatch.ToString(), this.UriMatch) && Methods.Contains(webMethodMatch))
                return this;

            return null;
        }
    }

    public abstract class ResponseInterceptorBase : IWebViewResponseInterceptor
    {
        public abstract string UriMatch { get; set; }
        public abstract HttpMethod[] Methods { get; }
        public abstract string HandleResponse(int statusCode, System.Net.Cookie cookie);

        public abstract Webview2Settings GetWebViewSettings();

        public virtual IWebViewResponseInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // Same URI-and-method test as the request base, applied to response interceptors.
            if (Regex.IsMatch(uriToMatch.ToString(), this.UriMatch) && Methods.Contains(webMethodMatch))
                return this;

            return null;
        }
    }

    public abstract class CertificateErrorInterceptorBase : IWebViewCertificateErrorInterceptor
    {
        public abstract string UriMatch { get; set;  }
        public abstract string HandleCertificateError(string certificateSubject, string errorStatus);

        public virtual IWebViewCertificateErrorInterceptor Match(Uri uriToMatch)
        {
            if (Regex.IsMatch(uriToMatch.ToString(), this.UriMatch))
                return this;

            return null;
        }
    }

    public abstract class SourceChangedInterceptorBase : IWebViewSourceChangedInterceptor
    {
        public abstract Webview2Settings GetWebViewSettings();
        public abstract string UriMatch { get; set; }

        public abstract void HandleSourceChanged(string url);

        public virtual IWebViewSourceChangedInterceptor Match(Uri uriToMatch)
        {
            if (Regex.IsMatch(uriToMatch.ToString(), this.UriMatch))
                return this;

            return null;
        }
    }
}
