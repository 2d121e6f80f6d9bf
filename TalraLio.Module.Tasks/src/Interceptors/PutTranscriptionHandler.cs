/*
 * Intercepts PUT requests from the embedded browser to the local transcription file address and
 * saves the transcription through the file writer. Match returns this handler only when the method
 * is PUT, the URI matches UriMatch and the path has at least three segments. Handle reads the task
 * id from the third segment, deserializes the body and checks that the body's task has the same
 * id. It then saves and answers 204, or answers 400 when any of these checks fails.
 */
using System;
using Task = System.Threading.Tasks.Task;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Writers;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PutTranscriptionHandler : RequestHandlerBase
    {
        private readonly ITranscriptionFileWriter _transcriptionFileWriter;

        public override HttpMethod[] Methods
        {
            get { return new[] { HttpMethod.Put }; }
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*transcription/file.*";

        public PutTranscriptionHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<Client.API.Serialization.IJsonSerializer>())
        {
            _transcriptionFileWriter = container.Resolve<ITranscriptionFileWriter>()
                                       ?? throw new NullReferenceException(nameof(_transcriptionFileWriter));
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Put
                && Regex.IsMatch(uriToMatch.ToString(), UriMatch)
                && uriToMatch.Segments.Length >= 3)
            {
                return this;
            }

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // Uri.Segments keeps trailing slashes. For a path /x/{id}/file the segments are "/",
            // "x/", "{id}/" and "file", so the slash is trimmed from the third segment.
            var taskIdStr = request.Uri.Segments[2].TrimEnd('/');
            if (!Guid.TryParse(taskIdStr, out var taskId))
            {
                return BadRequest($"Cannot convert task ID '{taskIdStr}' to GUID.");
            }

            // Uses the base class's JsonSerializer property, not the jsonSerializer parameter.
            var taskRequest = JsonSerializer.Deserialize<PutTranscriptionRequest>(request.Body);

            if (taskRequest == null || taskRequest.Task == null)
            {
                return BadRequest("Unable to deserialize task request body to PutTranscriptionRequest.");
            }

            if (taskRequest.Task.Id != taskId)
            {
                return BadRequest($"Task ID '{taskIdStr}' is not equal to task ID '{taskRequest.Task.Id}' passed within body.");
            }

            var transcriptionText = taskRequest.Transcription;
            // The save runs on a thread-pool thread, and the response is built only after it has
            // finished.
            await Task.Run(() =>
            {
                _transcriptionFileWriter.Save(taskRequest.Task, transcriptionText);
            });
            return NoContent();
        }

        public static class ParamKeys
        {
            public const string Id = "Id";
        }
    }
}
