/*
 * Serves resources embedded in an assembly to a web view for GET requests by turning the request
 * path into a manifest resource name. AssemblyName and ResourceNameBase must be set before Handle
 * runs, because the assembly is loaded and the resource looked up on every request. A found
 * resource is returned with status OK and raises ShowMessage, and a missing one gives NotFound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using TalraLio.Shared.WebBrowserControl;
using Newtonsoft.Json;
using System.Net;
using TalraLio.Client.Oidc;

namespace TalraLio.Client.Module.Login
{
    internal class LoadingLoginInterceptor : RequestInterceptorBase
    {
        public event EventHandler<EventArgs> ShowMessage;

        public override string UriMatch { get; set; }
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };
        public string AssemblyName { get; set; }
        public string ResourceNameBase { get; set; }
        private readonly Webview2Settings _webview2Settings;

        public override Webview2Settings GetWebViewSettings()
        {
            return _webview2Settings;
        }

        public LoadingLoginInterceptor()
        {
            _webview2Settings = new Webview2Settings();
        }

        public override async Task<WebResourceResponse?> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // Methods already lists only GET, but any other method that reaches Handle gets a 400
            // with no body.
            if (request.Method != HttpMethod.Get)
            {
                return
                    WebResourceResponse.Create(
                        code: HttpStatusCode.BadRequest,
                        content: (Stream)null,
                        headers: null);
            }

            var innerPath = await Task.Run(() =>
            {
                // Slashes become dots to follow manifest resource naming. For example,
                // /img/logo.svg becomes .img.logo.svg, then img.logo.svg once the leading dot is
                // cut, and the lookup name is ResourceNameBase.img.logo.svg.
                var file = request.Uri.AbsolutePath.Replace('/', '.');

                if (file[0] == '.')
                {
                    file = file.Substring(1);
                }

                // A root path of "/" is empty at this point, so it falls back to index.html.
                if (file == "")
                {
                    file = "index.html";
                }

                return file;
            });

            var assembly = Assembly.Load(AssemblyName);
            var logoStream = assembly.GetManifestResourceStream($"{ResourceNameBase}.{innerPath}");

            Dictionary<string, string> headers = null;

            // Only SVG files get an explicit Content-Type, and every other type is returned with
            // no headers.
            if (Path.GetExtension(innerPath) == ".svg")
            {
                headers = new Dictionary<string, string> { { "Content-Type", "image/svg+xml" }, };
            }

            if (logoStream == null)
            {
                return
                    WebResourceResponse.Create(
                        code: HttpStatusCode.NotFound,
                        content: (Stream)null,
                        headers: null);
            }

            // Raised only when a resource was found, just before the OK response is built.
            ShowMessage?.Invoke(this, EventArgs.Empty);

            return
                WebResourceResponse.Create(
                code: HttpStatusCode.OK,
                content: logoStream,
                headers: headers);
        }
    }

}
