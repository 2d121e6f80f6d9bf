/*
 * Answers GET requests from the embedded web view for the tasks linked to a given task, using two
 * searches against the task service. Handle requires a connected or active session and parses the
 * task GUID from the second path segment. On a pool thread it then fetches that task's
 * relationships, keeps the literal ones, and loads the related tasks with properties in the
 * request's locale. The loaded tasks pass through the injected mapper and are returned as an OK
 * stream, with the second search's total in an X-Total-Count header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.Search.Configuration;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using AutoMapper;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetRelatedTasksHandler : RequestHandlerBase
    {
        private readonly ITaskService _taskService;
        private readonly IMapper _typeMapper;
        public override string UriMatch { get; set; } = "https?://local.talralio.com/tasks.*related.*";

        public GetRelatedTasksHandler(IUnityContainer container) :
            base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            // A null mapper from the container makes construction fail immediately rather than at
            // the first request.
            _typeMapper = container.Resolve<IMapper>() ?? throw new NullReferenceException(nameof(_typeMapper));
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

            string id = request.Uri.Segments[2].TrimEnd('/');
            // Nothing is fetched while the session is not connected (Active once it is up), and the page gets
            // not-available.
            if (Session.SessionInfo.State is not (State.Connected or State.Active))
            {
                return NotAvailable();
            }

            // The session check runs before parsing, so while disconnected even a malformed ID
            // yields not-available instead of an exception.
            if (!Guid.TryParse(id, out Guid taskId))
            {
                throw new InvalidOperationException("Cannot parse passed ID '" + id + "' to GUID.");
            }

            try
            {
                // The service calls below are synchronous, so they run on a pool thread. An
                // ApiException thrown inside the lambda is rethrown by the await and still reaches
                // the catch clauses.
                var result = await Task.Run(() =>
                {
                    int localeId = GetLocale(request).LCID;
                    var relatedTaskIds = GetRelatedTaskIds(taskId);
                    // relateTasksTotal is the count reported by the second search, not the number
                    // of relationship IDs. It is 0 when the task has no literal relationships.
                    var relatedTasks = GetRelatedTasks(relatedTaskIds, localeId, out int relateTasksTotal);
                    var relatedTasksMapped = _typeMapper.Map<IEnumerable<Client.API.Model.Task>, IEnumerable<Client.API.Model.Task>>(relatedTasks);

                    // Make results available for consumption by front-end script (via executeScript)
                    var headers = new Dictionary<string, string>
                     {
                         { "Access-Control-Expose-Headers", string.Join(", ", new[] { "X-Total-Count" }) },
                         { "X-Total-Count", relateTasksTotal.ToString() }
                    };
                    Webview2Settings.SetCoreWebView2Headers(headers);
                    return relatedTasksMapped;
                });
                return CreateOkStream(result);
            }
            catch (ApiException e) when (e.ErrorCode == Core.ErrorCode.NetworkError)
            {
                return NotAvailable();
            }
            catch (ApiException e)
            {
                // Make results available for consumption by front-end script (via executeScript)
                var headers = new Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", "X-Application-Error-Code" },
                    { "X-Application-Error-Code",  ((int) e.ErrorCode).ToString() }
                };
                Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }

        private IEnumerable<Guid> GetRelatedTaskIds(Guid taskId)
        {
            var search = Search<TaskSearch>.Where(x => x.Id == taskId);
            // Page 1 with size int.MaxValue asks for every match of the single-ID filter, and only
            // relationships are requested. FirstOrDefault yields null when no task is found.
            var p = new TaskSearchParams(1, int.MaxValue, search) { Options = TaskSearchFlags.GetTaskRelationships };
            var taskHavingRelatedTaskIds = _taskService.GetTasks(p, out _).FirstOrDefault();

            // The result is null when the task is missing or has no relationship list. Otherwise
            // it is a lazy sequence of related IDs limited to Literal relationships.
            return taskHavingRelatedTaskIds?.TaskRelationships?
                .Where(x => x.RelationshipType == RelationshipType.Literal)
                .Select(x => x.RelatedTaskId);
        }

        private IEnumerable<Client.API.Model.Task> GetRelatedTasks(IEnumerable<Guid> relatedTaskIds, int locale, out int total)
        {
            // A null or empty ID list skips the service call entirely, so no IsAnyOf search with
            // an empty set is sent.
            if (relatedTaskIds == null || !relatedTaskIds.Any())
            {
                total = 0;
                return Enumerable.Empty<Client.API.Model.Task>();
            }

            var search = Search<TaskSearch>.Where(x => x.Id).IsAnyOf(relatedTaskIds);
            var searchParams = new TaskSearchParams(1, int.MaxValue, search) { Locale = locale, Options = TaskSearchFlags.GetTaskProperties };
            return _taskService.GetTasks(searchParams, out total);
        }
    }
}
