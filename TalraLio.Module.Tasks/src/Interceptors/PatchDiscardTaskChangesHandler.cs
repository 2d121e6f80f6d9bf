/*
 * Handles PATCH requests to a task URL that discard pending changes to that task. Match requires
 * at least three path segments, and Handle takes the third segment as the task id string. Handle
 * deserialises the body into an array of PatchModel operations and runs
 * ITaskWriter.SaveDiscardTaskData on a thread-pool thread. It then publishes TaskSavedEvent and
 * answers 204, or 400 with the writer's message.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Writers;
using TalraLio.Shared.WebBrowserControl;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Newtonsoft.Json;
using System;
using Task = System.Threading.Tasks.Task;
using System.Linq;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PatchDiscardTaskChangesHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods { get; } = new[] { HttpMethod.Patch };

        public override IWebViewRequestInterceptor? Match(
            Uri uriToMatch,
            HttpMethod webMethodMatch)
        {
            // For /task/{id} the segments are "/", "task/", "{id}". The regex alone would also
            // accept a bare /task URL, which the length check rejects.
            if (webMethodMatch == HttpMethod.Patch
                && System.Text.RegularExpressions.Regex.IsMatch(uriToMatch.ToString(), UriMatch)
                && uriToMatch.Segments.Length >= 3)
            {
                return this;
            }

            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*task.*";

        public static class ParamKeys
        {
            public const string Id = "id";
        }

        private readonly ITaskWriter _taskWriter;
        private readonly IEventAggregator _eventAggregator;

        public PatchDiscardTaskChangesHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _taskWriter = container.Resolve<ITaskWriter>() ?? throw new NullReferenceException(nameof(_taskWriter));
            _eventAggregator = container.Resolve<IEventAggregator>() ?? throw new NullReferenceException(nameof(_eventAggregator));
        }

        public override async Task<WebResourceResponse?> Handle(
            IWebResourceRequest request,
            Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            // The id is trimmed of its trailing slash and passed on as text; it is not parsed as a
            // GUID here.
            var routeTaskId = request.Uri.Segments[2].TrimEnd('/');

            var body = request.Body;
            var operations = JsonSerializer.Deserialize<PatchModel[]>(body);

            var operationResult = await Task.Run(() => 
                                                 _taskWriter.SaveDiscardTaskData(routeTaskId, operations));

            // The event is published whether or not the save succeeded, so subscribers are
            // notified even when the response is 400.
            _eventAggregator.GetEvent<TaskSavedEvent>()
                            .Publish(new TaskSavedEventArgs());

            return operationResult.Success ? NoContent() : BadRequest(operationResult.ErrorMessage);
        }
    }
}
