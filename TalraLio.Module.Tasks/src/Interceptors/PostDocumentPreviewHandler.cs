/*
 * Renders a posted DocumentInfo to PDF for inline viewing. Match accepts any POST whose URL fits
 * the preview pattern. Handle deserializes and checks the body, asks the document generator for
 * the bytes and returns them with status 200 and PDF headers. ApiExceptions, including those
 * raised for a missing body or task, become a 500 carrying the error code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Helpers.DocumentGenerator;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PostDocumentPreviewHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods => new[] { HttpMethod.Post };
        public override string UriMatch { get; set; } = @"https?://local.talralio.com/document.*preview.*";

        private readonly IDocumentGenerator _documentGenerator;

        public PostDocumentPreviewHandler(IUnityContainer container)
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            _documentGenerator = container.Resolve<IDocumentGenerator>();
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Post && Regex.IsMatch(uriToMatch.ToString(), UriMatch))
            {
                return this;
            }

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            try
            {
                var docPreviewInfo = JsonSerializer.Deserialize<DocumentInfo>(request.Body);
                // A body that deserializes to null or has no Task is turned into an ApiException,
                // so the catch below answers it.
                if (docPreviewInfo == null)
                {
                    throw new ApiException("Failed to deserialize DocumentPreviewInfo from request body.");
                }
                if (docPreviewInfo.Task == null)
                {
                    throw new ApiException("DocumentPreviewInfo.Task is null.");
                }

                var doc = await _documentGenerator.Generate(docPreviewInfo);

                // These headers go straight into the response, unlike the error path, which passes
                // them through Webview2Settings. The filename is FileName without its extension
                // plus .pdf, so "Scan.docx" becomes "Scan.pdf". A null FileName makes
                // GetFileNameWithoutExtension return null, which gives ".pdf".
                var headers = new Dictionary<string, string>
                {
                    { "Content-Type",MimeTypes.Pdf },
                    { "Content-Disposition", $"inline; filename=\"{Path.GetFileNameWithoutExtension(docPreviewInfo.FileName)}.pdf\"" }
                };

                // The MemoryStream is passed to the response without a using block, so it stays
                // open for the response to read.
                return WebResourceResponse.Create(
                    code: System.Net.HttpStatusCode.OK,
                    content: new MemoryStream(doc),
                    headers: headers
                );
            }
            catch (ApiException e)
            {
                var headers = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    { "X-Application-Error-Code", ((int)e.ErrorCode).ToString() },
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(System.Net.HttpStatusCode.InternalServerError);
            }
        }

    }
}
