/*
 * Answers GET requests from the embedded web view for a single task, looking it up first in the
 * task cache and then through the task service. Handle parses the task GUID from the second path
 * segment, runs the lookup on a pool thread, and returns not found when neither source has the
 * task. A found task is converted by the injected model converter and returned as an OK stream.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetTaskHandler : RequestHandlerBase
    {
        private readonly ITaskService _taskService;
        private readonly IModelConverter _modelConverter;
        private readonly ITaskCache _taskCache;
        private readonly ITaskPropertiesFormatHelper _taskPropertiesFormatHelper;
        /// <summary>
        /// The negative lookahead rejects any URI in which "transcription/file" appears after
        /// "task", so those requests are not claimed here. Since only the prefix "task" is
        /// required, URIs containing "tasks" also match.
        /// </summary>
        public override string UriMatch { get; set; } = "https?://local.talralio.com/task(?!.*transcription/file).*";

        public GetTaskHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(_modelConverter));
            _taskCache = container.Resolve<ITaskCache>() ?? throw new NullReferenceException(nameof(_taskCache));
            _taskPropertiesFormatHelper = container.Resolve<ITaskPropertiesFormatHelper>() ?? throw new NullReferenceException(nameof(_taskPropertiesFormatHelper));
            _taskService = Session.GetService<ITaskService>();
        }

        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Get && Regex.IsMatch(uriToMatch.ToString(), UriMatch) &&
                uriToMatch.Segments.Length >= 3)
                return this;

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            string taskId = request.Uri.Segments[2].TrimEnd('/');
            if (!Guid.TryParse(taskId, out Guid id))
            {
                throw new InvalidOperationException("Cannot parse passed ID '" + taskId + "' to GUID.");
            }

            // No exception is caught in this method, so a failure in the cache, service or
            // converter leaves Handle rather than becoming an error response.
            var task = await Task.Run(() => GetTask(id));
            if (task == null)
            {
                return NotFound();
            }

            var json = _modelConverter.Convert(task);
            return CreateOkStream(json);
        }
        
        private Client.API.Model.Task GetTask(Guid taskId)
        {
            // A cache hit skips the service call. The service is asked only when the cache returns
            // null.
            var task = _taskCache.Get(taskId);
            if (task == null)
            {
                task = _taskService.GetById(taskId);
            }
            return task;
        }
    }
}
