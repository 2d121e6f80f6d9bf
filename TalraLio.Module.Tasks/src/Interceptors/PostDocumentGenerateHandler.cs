/*
 * Generates a document from a posted DocumentInfo and returns it as a validated attachment record
 * rather than as raw bytes. Handle deserializes and checks the body, resolves an attachment helper
 * and passes both to CreateHealthcareAttachmentResult. That method renders the document, names it
 * after the task title with a .pdf extension and runs it through the helper's validation and copy.
 * It then converts the outcome and marks each attachment as a generated document. The result is
 * written as JSON with status 201, and any ApiException, including the two raised for a bad body,
 * becomes a 500 carrying the error code.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Module.Tasks.Events;
using TalraLio.Module.Tasks.Helpers.DocumentGenerator;
using TalraLio.Module.Tasks.Models;
using TalraLio.NetCommon;
using TalraLio.Shared.WebBrowserControl;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Unity;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Module.Tasks.Helpers;
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PostDocumentGenerateHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods => new[] { HttpMethod.Post };
        public override string UriMatch { get; set; } = @"https?://local.talralio.com/document.*generate.*";

        private readonly IDocumentGenerator _documentGenerator;
        private readonly IFileUtilitiesWrapper _fileUtilities;
        /// <summary>
        /// Kept so the attachment helper can be resolved on each request instead of once at
        /// construction.
        /// </summary>
        private readonly IUnityContainer _container;

        public PostDocumentGenerateHandler(IUnityContainer container)
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            _container = container;
            _documentGenerator = container.Resolve<IDocumentGenerator>() ?? throw new NullReferenceException(nameof(_documentGenerator));
            _fileUtilities = container.Resolve<IFileUtilitiesWrapper>() ?? throw new NullReferenceException(nameof(_fileUtilities));
        }

        /// <summary>
        /// Only the method and the URL pattern are checked; unlike the form handlers, no segment
        /// count is required.
        /// </summary>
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
                var task = JsonSerializer.Deserialize<DocumentInfo>(request.Body);
                // A body that deserializes to null, or one without a Task, raises ApiException so
                // that it reaches the catch below and produces a 500 with an error code header.
                if (task == null)
                {
                    throw new ApiException("Failed to deserialize DocumentInfo from request body.");
                }
                if (task.Task == null)
                {
                    throw new ApiException("DocumentInfo.Task is null.");
                }

                var conditionalAttachmentHelper = _container.Resolve<IAttachmentHelper>();
                var attachmentsResult = await CreateHealthcareAttachmentResult(task, conditionalAttachmentHelper);

                var headers = new Dictionary<string, string>
                {
                    { "Content-Type", "application/json" }
                };

                Webview2Settings.SetCoreWebView2Headers(headers);

                // GetBytes turns the converted result into bytes, which are returned with 201
                // Created after the JSON content type has been set above.
                var stream = new MemoryStream(GetBytes(attachmentsResult));

                return WebResourceResponse.Create(System.Net.HttpStatusCode.Created, stream, null);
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

        private async Task<GetAttachmentsResult> CreateHealthcareAttachmentResult(DocumentInfo docInfo, IAttachmentHelper attachmentHelper)
        {
            var doc = await _documentGenerator.Generate(docInfo);
            // Illegal filename characters in the task title are replaced before EnsurePdfExtension
            // forces the extension, so extension ends up as ".pdf" in some letter case.
            var filename = EnsurePdfExtension(_fileUtilities.ReplaceIllegalFileNameCharacters(docInfo.Task.Title));
            var extension = Path.GetExtension(filename);

            AttachmentValidationResult<StreamAttachment> attachmentResult;
            // The stream is disposed as soon as validation and copying return; only
            // attachmentResult is used after that.
            using (var stream = new MemoryStream(doc))
            {
                var attachment = new StreamAttachment(filename, extension, stream);
                var progress = new Progress<int>();
                attachmentResult = await attachmentHelper.ValidateAndCopyStreams(
                    new[] { attachment },
                    docInfo.Task.Attachments?.Length ?? 0,
                    copyProgress: progress);
            }

            // Converted with Guid.Empty as the first ID and the session's user ID as the owner
            // argument.
            var result = attachmentHelper.Convert(attachmentResult, Guid.Empty, Session.UserId);

            foreach (var tag in result.Attachments)
            {
                // Every converted attachment is set to GeneratedDocument, replacing whatever type
                // the conversion assigned.
                tag.FileType = (int)FileType.GeneratedDocument;
            }

            return result;
        }

        /// <summary>
        /// Examples: null or "" gives "GeneratedDocument.pdf"; "Report.PDF" is kept as it is;
        /// "Report.docx" and "Report" both become "Report.pdf"; "Q1.v2" becomes "Q1.pdf", because
        /// Path treats the text after the last dot as an extension.
        /// </summary>
        private static string EnsurePdfExtension(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return "GeneratedDocument.pdf";
           
            if (!fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return Path.GetFileNameWithoutExtension(fileName) + ".pdf";
            }
            return fileName;
        }
    }
}
