/*
 * Declares the contracts the WebBrowser control calls into: request, response, source-change and
 * certificate-error interceptors, handlers for page messages, and the settings an interceptor can
 * return. The control walks each list of interceptors, calls Match, and treats a non-null result
 * as a hit. It then acts on the returned object, except for request interceptors, where it goes on
 * with the original one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;

namespace TalraLio.Shared.WebBrowserControl
{
    /// <summary>
    /// Selected by an exact, case-sensitive match between EventName and the message's "eventName"
    /// field. Type is the CLR type the "data" field is converted to before Handle is called.
    /// </summary>
    public interface IWebMessageHandler
    {
        string EventName { get; }
        Type Type { get; }
        void Handle(object message);
    }

    public interface IInterceptorBase
    {
        string UriMatch { get; }
        HttpMethod[] Methods { get; }
    }
    /// <summary>
    /// Handle may return null to decline. The control then uses GetWebViewSettings for cookies, a
    /// redirect and one-shot response headers, and treats NotImplementedException from it as
    /// returning no settings.
    /// </summary>
    public interface IWebViewRequestInterceptor {

        string UriMatch { get; }
        HttpMethod[] Methods { get; }
        Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer);
        IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch);
        Webview2Settings GetWebViewSettings();
    }

    public interface IWebView2Settings
    {
        List<CookieProps> CoreWebView2Cookies { get; }
        void SetCoreWebView2Headers(Dictionary<string, string> headers);
        Dictionary<string, string> GetCoreWebView2Headers();
        string RedirectUrl { get; set; }
        void AddCookie(string name, string value, string domain, string path, DateTime expiryDate, bool isSecure);
    }

    public interface IWebResourceRequest
    {
        Uri Uri { get; }
        HttpMethod Method { get; }
        string Body { get; }
        Dictionary<string, string> Headers { get; }
    }
    public interface IWebViewResponseInterceptor
    {
        string UriMatch { get; }
        HttpMethod[] Methods { get; }
        /// <summary>
        /// Returns the URL to navigate to; null or empty keeps the current page. The cookie is the
        /// one named by the settings' CookieName, or null when there are no settings or the lookup
        /// fails.
        /// </summary>
        string HandleResponse(int statusCode, System.Net.Cookie cookie);
        IWebViewResponseInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch);
        Webview2Settings GetWebViewSettings();
    }

    public interface IWebViewSourceChangedInterceptor
    {
        string UriMatch { get; }
        void HandleSourceChanged(string url);
        IWebViewSourceChangedInterceptor Match(Uri uriToMatch);
        Webview2Settings GetWebViewSettings();
    }

    public interface IWebViewCertificateErrorInterceptor
    {
        string UriMatch { get; }
        IWebViewCertificateErrorInterceptor Match(Uri uriToMatch);
        /// <summary>
        /// Returns HTML that the control shows in place of the page.
        /// </summary>
        string HandleCertificateError(string certificateSubject, string errorStatus);
    }
}
