/*
 * Serves GET requests from a folder on disk through an IFileSystem, which the second constructor
 * lets a caller replace, for example with a test double. Handle turns the unescaped request path
 * into a path under FilePath. It checks that path with IsInsideFilePath and checks that the file
 * exists, then returns the opened stream or a 404.
 */
using TalraLio;
using Newtonsoft.Json;
using System;
using System.IO.Abstractions;
using System.Threading.Tasks;

namespace TalraLio.Shared.WebBrowserControl
{
    public class LocalFileInterceptor : RequestInterceptorBase
    {
        private readonly IFileSystem _fileSystem;

        public LocalFileInterceptor() : this(new FileSystem()) { }

        public LocalFileInterceptor(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public override string UriMatch { get; set; }
        public override HttpMethod[] Methods => new HttpMethod[] { HttpMethod.Get };

        public string FilePath { get; set; }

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

                var path = string.Empty;
                // Percent-encoding is removed first, so "/my%20page.html" maps to the file "my
                // page.html".
                var requestPath = Uri.UnescapeDataString(request.Uri.AbsolutePath);

                if (requestPath == "/")
                {
                    requestPath += "index.html";
                }

                // This is plain concatenation: FilePath "C:/site" and "/a/b.js" give
                // "C:/site/a/b.js".
                path = FilePath + requestPath;

                if (!IsInsideFilePath(path) || !_fileSystem.File.Exists(path))
                {
                    return WebResourceResponse.Create(System.Net.HttpStatusCode.NotFound);
                }

                var stream = _fileSystem.File.OpenRead(path);
                return stream == null
                    ? WebResourceResponse.Create(System.Net.HttpStatusCode.NotFound)
                    : WebResourceResponse.Create(System.Net.HttpStatusCode.OK, stream);
            });
        }

        private bool IsInsideFilePath(string path)
        {
            try
            {
                // The added slash makes the prefix test stop at a folder boundary, so "C:/site2/x"
                // is not inside "C:/site". GetFullPath resolves ".." segments before the
                // comparison, so a request for "/../x" lands outside the folder and gets a 404.
                var basePath = _fileSystem.Path.GetFullPath(FilePath + "/");
                var fullPath = _fileSystem.Path.GetFullPath(path);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path that GetFullPath cannot resolve counts as outside, which Handle reports
                // as a 404.
                return false;
            }
        }
    }
}
