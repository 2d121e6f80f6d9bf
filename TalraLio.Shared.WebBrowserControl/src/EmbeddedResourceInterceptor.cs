/*
 * Serves GET requests from resources embedded in an assembly, turning the URI path into a manifest
 * resource name.
 */
using TalraLio;
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace TalraLio.Shared.WebBrowserControl
{
    public class EmbeddedResourceInterceptor : RequestInterceptorBase
    {
        public override string UriMatch { get; set; }
        public override HttpMethod[] Methods => new HttpMethod[] { HttpMethod.Get };

        public string AssemblyName { get; set; }
        public string ResourceNameBase { get; set; }

        public override Webview2Settings GetWebViewSettings()
        {
            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            return await Task.Run(() =>
            {
                if (request.Method != HttpMethod.Get)
                {
                    return WebResourceResponse.Create(System.Net.HttpStatusCode.BadRequest);
                }

                // Slashes become dots to follow manifest resource naming, so "/css/site.css"
                // becomes "css.site.css". The root path "/" becomes "." and then the empty string,
                // so it falls back to "index.html".
                var path = request.Uri.AbsolutePath.Replace('/', '.');
                if (path[0] == '.') path = path.Substring(1);
                if (path == "") path = "index.html";

                // The assembly is loaded by name on every request; a name that cannot be resolved
                // makes Assembly.Load throw, which faults the returned task.
                var assembly = Assembly.Load(AssemblyName);
                var resourceName = ResourceNameBase + "." + path;
                // With ResourceNameBase "App.Web", the path "/css/site.css" looks up
                // "App.Web.css.site.css"; a missing resource yields null and a 404.
                var stream = assembly.GetManifestResourceStream(resourceName);

                if (stream == null)
                {
                    return WebResourceResponse.Create(System.Net.HttpStatusCode.NotFound);
                }

                return WebResourceResponse.Create(System.Net.HttpStatusCode.OK, stream);
            });
        }
    }
}
