/*
 * Shared base for the module's web view request handlers. It holds the session, a JSON serializer
 * and the session's logger, and returns default WebView2 settings. It also reads the request
 * locale and builds responses with fixed status codes. CreateOkStream turns its body into UTF-8
 * bytes in a stream, serializing any non-string body to JSON, and adds headers when some are
 * given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal abstract class RequestHandlerBase : RequestInterceptorBase
    {
        protected readonly Webview2Settings Webview2Settings;
        protected readonly ISession Session;

        public override Webview2Settings GetWebViewSettings()
        {
            return Webview2Settings;
        }

        /// <summary>
        /// A null session or serializer throws ArgumentNullException. The logger is looked up from
        /// the session once, here.
        /// </summary>
        protected RequestHandlerBase(ISession session, IJsonSerializer jsonSerializer)
        {
            Webview2Settings = new Webview2Settings();
            Session = session ?? throw new ArgumentNullException(nameof(session));
            JsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            Logger = session.GetService<ILoggerService>();
        }

        protected IJsonSerializer JsonSerializer { get; }

        protected ILoggerService Logger { get; }

        protected CultureInfo GetLocale(IWebResourceRequest request)
        {
            CultureInfo locale = null;
            try
            {
                // Headers may be null, which gives a null language. An unknown culture name makes
                // CreateSpecificCulture throw; the error is logged and the fallback below is used.
                var language = request.Headers?["X-Accept-Language"];
                if (!string.IsNullOrWhiteSpace(language))
                {
                    locale = CultureInfo.CreateSpecificCulture(language);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            // With no usable header, the current thread's UI culture is used. For example, a
            // missing X-Accept-Language header on a thread with UI culture fr-FR yields fr-FR.
            return locale ?? Thread.CurrentThread.CurrentUICulture;
        }

        protected WebResourceResponse CreateOkStream(object obj, Dictionary<string, string> headers = null)
        {
            var bodyAsBytes = GetBytes(obj);
            var bodyStream = new System.IO.MemoryStream(bodyAsBytes);
            // Headers are passed only when given, which selects the matching Create overload.
            return headers == null ? WebResourceResponse.Create(HttpStatusCode.OK, bodyStream) : WebResourceResponse.Create(HttpStatusCode.OK, bodyStream, headers);
        }

        protected byte[] GetBytes(object data)
        {
            string bodyAsJsonString;
            // A string is taken as ready-made JSON and sent without serializing, so "abc" goes out
            // as the bytes of abc with no quotes added.
            if (data is string dataAsString)
            {
                bodyAsJsonString = dataAsString;
            }
            else
            {
                bodyAsJsonString = JsonSerializer.Serialize(data);
            }

            return Encoding.UTF8.GetBytes(bodyAsJsonString);
        }

        public WebResourceResponse Ok(string content)
        {
            return WebResourceResponse.Create(HttpStatusCode.OK, content);
        }

        public WebResourceResponse Created(string content)
        {
            return WebResourceResponse.Create(HttpStatusCode.Created, content);
        }

        public WebResourceResponse NoContent()
        {
            return WebResourceResponse.Create(HttpStatusCode.NoContent);
        }

        public WebResourceResponse BadRequest(string content)
        {
            return WebResourceResponse.Create(HttpStatusCode.BadRequest, content);
        }


        public WebResourceResponse NotFound()
        {
            return WebResourceResponse.Create(HttpStatusCode.NotFound);
        }

        public WebResourceResponse NotAvailable()
        {
            return WebResourceResponse.Create(HttpStatusCode.ServiceUnavailable);
        }
    }
}
