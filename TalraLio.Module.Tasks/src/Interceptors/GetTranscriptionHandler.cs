/*
 * Returns a task's transcription as UTF-8 HTML for GET requests whose URI contains
 * transcription/file and has at least three path segments. A pending transcription takes
 * precedence. Otherwise the task id from the route selects a file, which the transcription
 * provider downloads if needed and decrypts before the converter renders it as HTML.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Converters;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetTranscriptionHandler : RequestHandlerBase
    {
        private readonly ITranscriptionDocumentConverter _transcriptionDocumentConverter;
        
        private readonly ITranscriptionProvider _transcriptionProvider;
        private readonly IPendingTranscriptionHandler _pendingTranscriptionHandler;

        public override HttpMethod[] Methods
        {
            get { return new[] { HttpMethod.Get }; }
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // Three or more segments are required so Handle can read Segments[2]; GetTasksHandler
            // takes the shorter paths.
            return webMethodMatch == HttpMethod.Get && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3 ? this : null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*/transcription/file.*";

        public GetTranscriptionHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _transcriptionDocumentConverter = container.Resolve<ITranscriptionDocumentConverter>() ?? throw new NullReferenceException(nameof(_transcriptionDocumentConverter));
            _transcriptionProvider = container.Resolve<ITranscriptionProvider>() ?? throw new NullReferenceException(nameof(_transcriptionProvider));
            _pendingTranscriptionHandler = container.Resolve<IPendingTranscriptionHandler>() ?? throw new NullReferenceException(nameof(_pendingTranscriptionHandler));
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // Repeats the Match check and returns null when the route has no id segment.
            if (request.Uri.Segments.Length < 3)
            {
                return null;
            }
            
            // Segments keep their trailing slash: for the path /x/42/transcription/file,
            // Segments[2] is "42/" and the id becomes "42".
            var routeTaskId = request.Uri.Segments[2].TrimEnd('/');
            var transcriptionHtml = await GetTranscriptionHtml(routeTaskId);
            
            var mem = new MemoryStream(Encoding.UTF8.GetBytes(transcriptionHtml));
            return WebResourceResponse.Create(HttpStatusCode.OK, mem);
        }

        private async Task<string> GetTranscriptionHtml(string routeTaskId)
        {
            // When a pending transcription exists, routeTaskId is ignored and that transcription
            // is converted instead of any file.
            if (_pendingTranscriptionHandler.HasPendingTranscription())
            {
                var pendingTranscription = _pendingTranscriptionHandler.Get();
                return _transcriptionDocumentConverter.ConvertToHtml(pendingTranscription);
            }

            var taskFile = _transcriptionProvider.GetTranscriptionFile(routeTaskId);
            // The file has to be downloaded before its text can be decrypted, so this await comes
            // first.
            await _transcriptionProvider.EnsureFileIsDownloaded(taskFile);
            return _transcriptionDocumentConverter.ConvertToHtml(_transcriptionProvider.GetUnencryptedText(taskFile));
        }
    }
}
