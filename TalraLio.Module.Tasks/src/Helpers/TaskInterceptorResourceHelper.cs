using System.Collections.Generic;
using System.IO;
using System.Web;

namespace TalraLio.Module.Tasks.Helpers
{
    /// <summary>
    /// Response headers for the front-end files LocalResourceHandler serves from the local Web
    /// folder: the Content-Type that matches the file's extension.
    /// </summary>
    internal static class TaskInterceptorResourceHelper
    {
        public static Dictionary<string, string> GetContentHeaderTypeFromPath(string path)
        {
            string contentType;
            switch (Path.GetExtension(path ?? string.Empty).ToLowerInvariant())
            {
                case ".js":
                case ".mjs":
                    contentType = "application/javascript";
                    break;
                case ".json":
                    contentType = MimeTypes.Json;
                    break;
                case ".woff2":
                    contentType = "font/woff2";
                    break;
                default:
                    contentType = MimeMapping.GetMimeMapping(path ?? string.Empty);
                    break;
            }

            return new Dictionary<string, string> { { "Content-Type", contentType } };
        }
    }
}
