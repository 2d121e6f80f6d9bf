/*
 * Catches GET navigations to the native redirect address and passes each full URI to an
 * IResponseProcessor.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using TalraLio.Client.Oidc;
using TalraLio.Shared.WebBrowserControl;
using System.Security.Principal;
using System;

namespace TalraLio.Client.Module.Login
{
    internal class LoginInterceptor : RequestInterceptorBase, ILoginInterceptorBase
    {
        private readonly Webview2Settings _webview2Settings;
        private readonly IResponseProcessor _responseProcessor;
        public override string UriMatch { get; set; } = "bhapp://native.talralio.com/(now|hub).*";
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public LoginInterceptor(IResponseProcessor responseProcessor)
        {
            _responseProcessor = responseProcessor;
            _webview2Settings = new Webview2Settings();
        }

        public override async Task<WebResourceResponse?> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // ProcessResponse runs on a thread pool thread and is awaited, so Handle finishes only
            // after it returns. No response is built and null is returned.
            await Task.Run(() =>
            {
                _responseProcessor.ProcessResponse(request.Uri.ToString());
            });

            return null;
        }

        public override Webview2Settings GetWebViewSettings()
        {
            return _webview2Settings;
        }
    }

}
