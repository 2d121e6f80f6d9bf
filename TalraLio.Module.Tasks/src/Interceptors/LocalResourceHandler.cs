/*
 * Serves files from the .\Web folder for GET requests to the Now pages, assets, api paths and
 * dxicons URLs. Handle maps the URL path to a local file path using one of four layouts. Api
 * requests go to a capitalised Api folder, and paths that lack the current UI culture name are
 * placed under Now\{culture}. Directory paths get index.html, and everything else maps directly.
 * The file is streamed back with a content type chosen by TaskInterceptorResourceHelper from the
 * path, or a 404 is returned when the file does not exist.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Helpers;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Abstractions;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class LocalResourceHandler : RequestHandlerBase
    {
        private const string RootPath = ".\\Web";
        private const string ApiSegmentName = "api/";

        /// <summary>
        /// Url to match requests for assets.
        /// </summary>
        private const string AssetsUrl = "http://local.talralio.com/assets";

        /// <summary>
        /// The root html page for everything Now to load in the front end.
        /// </summary>
        private const string NowUrl = "http://local.talralio.com/Now";

        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// Regular expression to match requests for the Now pages, assets and api resources,
        /// as well as requests for DevExpress icons.
        /// </summary>
        public override string UriMatch { get; set; } = @"((https?://local.talralio.com/(Now|assets|api).*$)|(https?://local.talralio.com.*dxicons.*))";

        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public LocalResourceHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _fileSystem = container.Resolve<IFileSystem>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request,
                                                                                  JsonSerializer jsonSerializer)
        {
            return await Task.Run(() =>
            {
                // AbsolutePath excludes the query string, so pathAndQuery holds only the path,
                // converted to Windows separators.
                string pathAndQuery = request.Uri.AbsolutePath.Replace('/', '\\');
                string finalResourcePath = string.Empty;

                // Example: /api/tasks.json becomes \api\tasks.json, then index 1 is upper-cased to
                // give \Api\tasks.json and finally .\Web\Api\tasks.json. These responses also get
                // Access-Control-Allow-Origin set to *.
                if (request.Uri.Segments.Length >= 2 && request.Uri.Segments[1].Equals(ApiSegmentName, StringComparison.OrdinalIgnoreCase))
                {
                    StringBuilder final = new StringBuilder(pathAndQuery);
                    final[1] = char.ToUpper(pathAndQuery[1]);

                    finalResourcePath = (RootPath + final).Replace("/", "\\");
                    
                    Webview2Settings.SetCoreWebView2Headers(
                                    new Dictionary<string, string>
                                    {
                                        {"Access-Control-Allow-Origin", "*"}
                                    }
                                   );
                }
                else if (!DoesPathContainLocale(request.Uri.ToString()))
                {
                    finalResourcePath = (RootPath + GetCurrentCulturePath() + pathAndQuery).Replace("/", "\\");
                }
                else if (pathAndQuery.EndsWith("\\"))
                {
                    finalResourcePath = RootPath + pathAndQuery + "index.html";
                }
                else
                {
                    finalResourcePath = RootPath + pathAndQuery;
                }

                // AssetsUrl and NowUrl are http prefixes, so https URLs accepted by UriMatch reach
                // this branch only through the dxicons or api/ checks. A request that fails all
                // four checks gets null.
                if (request.Uri.ToString().StartsWith(AssetsUrl)
                    || request.Uri.ToString().Contains("dxicons")
                    || request.Uri.ToString().StartsWith(NowUrl)
                    || request.Uri.ToString().Contains(ApiSegmentName))
                {
                    var headerType = TaskInterceptorResourceHelper.GetContentHeaderTypeFromPath(finalResourcePath);
                    var resourceStream = GetStreamFromLocalFile(finalResourcePath);
                    if(resourceStream is null)
                    {
                        return WebResourceResponse.Create(HttpStatusCode.NotFound);
                    }

                    return WebResourceResponse.Create(HttpStatusCode.OK, resourceStream, headerType);
                }

                return null!;
            });
        }

        /// <summary>
        /// Returns null for a missing file so Handle can answer 404. Otherwise the opened stream is
        /// handed to the response.
        /// </summary>
        private FileSystemStream? GetStreamFromLocalFile(string filePath)
        {
            if (!_fileSystem.File.Exists(filePath))
            {
                return null;
            }

            return _fileSystem.File.OpenRead(filePath);
        }

        /// <summary>
        /// The comparison uses the current UI culture's rules with IgnoreCase, so en-us in the URL
        /// matches a culture named en-US.
        /// </summary>
        private static bool DoesPathContainLocale(string resourcePath)
        {
            return CultureInfo.CurrentUICulture.CompareInfo.IndexOf(resourcePath, CultureInfo.CurrentUICulture.Name, CompareOptions.IgnoreCase) >= 0;
        }

        private static string GetCurrentCulturePath()
        {
            return "/Now/" + CultureInfo.CurrentUICulture.Name;
        }
    }
}
