/*
 * Holds what an interceptor asks the browser control to do after it matches: cookies to write,
 * headers for the next intercepted response, a URL to redirect to, and the name and URL used to
 * look up a cookie for response handling. Headers are handed out once and then cleared; cookies
 * stay in their list until the object is discarded.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Shared.WebBrowserControl
{
    public class Webview2Settings : IWebView2Settings
    {
        public List<CookieProps> CoreWebView2Cookies { get; } = new List<CookieProps>();

        private Dictionary<string, string> CoreWebView2Headers = new Dictionary<string, string>();

        /// <summary>
        /// The headers are copied in, so later changes to the caller's dictionary have no effect. A
        /// null argument keeps the headers already stored.
        /// </summary>
        public void SetCoreWebView2Headers(Dictionary<string, string> headers)
        {
            if (headers != null)
            {
                CoreWebView2Headers = headers.ToDictionary(x => x.Key, x => x.Value);
            }
        }

        /// <summary>
        /// Returns a copy and then empties the store, so the headers apply once. Example: after
        /// setting {X: 1}, the first call returns {X: 1} and the next returns {}.
        /// </summary>
        public Dictionary<string, string> GetCoreWebView2Headers()
        {
            var result = CoreWebView2Headers?.ToDictionary(x => x.Key, x => x.Value);

            CoreWebView2Headers?.Clear();

            return result;
        }

        public string RedirectUrl { get; set; }
        public string CookieName { get; set; }
        /// <summary>
        /// Used as the URL for the cookie lookup, so it must be a URL the cookie applies to rather
        /// than a bare domain.
        /// </summary>
        public string CookieDomain { get; set; }

        public void AddCookie(string name, string value, string domain, string path, DateTime expiryDate, bool isSecure)
        {
            CoreWebView2Cookies.Add(new CookieProps(name, value, domain, path, expiryDate, isSecure));
        }
    }

    /// <summary>
    /// Values are set once through the internal constructor; outside this assembly new instances
    /// come only from AddCookie.
    /// </summary>
    public class CookieProps
    {
        public string Name { get; private set; }
        public string Value { get; private set; }
        public string Domain { get; private set; }
        public string Path { get; private set; }
        public DateTime ExpiryDate {get; private set;}
        public bool IsSecure { get; private set; }
        internal CookieProps(string name, string value, string domain, string path, DateTime expiryDate, bool isSecure)
        {
            Name = name;
            Value = value;
            Domain = domain;
            Path = path;
            ExpiryDate = expiryDate;
            IsSecure = isSecure;
        }
    }

}
