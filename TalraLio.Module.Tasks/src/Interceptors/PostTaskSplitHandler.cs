/*
 * Handles POST requests to a task's split route: it reads the task id from the path, maps the JSON
 * split description to the service model, fetches the original task, publishes TaskSavedEvent and
 * asks the task service to split it using the original's ETag. When the split returns a session id
 * and the original carries a field_encounterid custom attribute, a TaskSplitEvent with parameters
 * rebuilt from the original is published. A null session id gets 500 with a message; otherwise
 * telemetry is published and 201 is returned with a Location for the session. API errors other
 * than TaskNotFound become 500 with the code exposed in a header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using DevExpress.Xpf.Core.Native;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Newtonsoft.Json;
using HttpMethod = TalraLio.Shared.WebBrowserControl.HttpMethod;
using AutoMapper;
using System.Windows;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.Interceptors
{
    using TalraLio.NetCommon;

    /// <summary>
    /// <para>
    /// Intercepts a task request and where required, redirects to a task split process or calls the API to split a task and returns result.
    /// </para>
    /// </summary>
    internal class PostTaskSplitHandler : RequestHandlerBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskService _taskService;
        private readonly IMapper _typeMapper;

        public override HttpMethod[] Methods => new[] { HttpMethod.Post };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // Three or more segments are needed because Handle reads the task id from Segments[2].
            if (webMethodMatch == HttpMethod.Post && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3)
            {
                return this;
            }
            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/task.*split.*";

        public PostTaskSplitHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _eventAggregator = container.Resolve<IEventAggregator>() ?? throw new NullReferenceException("_eventAggregator");
            _taskService = Session.GetService<ITaskService>();
            _typeMapper = container.Resolve<IMapper>() ?? throw new NullReferenceException("_typeMapper");
        }

        /// <inheritdoc />
        /// <remarks>
        /// <para>
        /// <para>
        /// May return one of the following HTTP codes:
        /// <para><c>201</c> – Successful</para>
        /// <para><c>400</c> – Task ID is incorrect</para>
        /// <para><c>404</c> – Task does not exist</para>
        /// <para><c>500</c> – Another exception occurred</para>
        /// </para>
        /// </para>
        /// </remarks>
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }
            var idString = request.Uri.Segments[2].TrimEnd('/');
            if (!Guid.TryParse(idString, out var taskId))
            {
                // Segments[2] keeps a trailing slash, which is trimmed first; text that does not
                // parse as a GUID gets 400.
                return BadRequest("Cannot convert form task ID '" + idString + "' to GUID.");
            }

            var data = request.Body;
            // Uses the base class serializer, not the jsonSerializer parameter.
            var taskSplitInfo = JsonSerializer.Deserialize<TaskSplitInfo>(data);
            var commonModelsTaskSplitInfo = _typeMapper.Map<TaskSplitInfo, TalraLio.Services.Common.Model.TaskSplitInfo>(taskSplitInfo);

            // Starts null and is only assigned by Split, so null after the try means Split itself
            // returned null.
            Guid? sessionId = null;
            try
            {
                // The original is fetched on the calling thread before splitting; its ETag is
                // passed to Split and its fields feed the split event below.
                var originalTask = _taskService.GetTask(taskId);
                // Published with empty arguments before Split is called, so subscribers react
                // before the split happens.
                _eventAggregator.GetEvent<TaskSavedEvent>().Publish(new TaskSavedEventArgs());

                sessionId = await Task.Run(() => _taskService.Split(taskId, commonModelsTaskSplitInfo, originalTask.ETag));

                //SPD task session splitting
                var taskSplit = new TaskSplitEventArgs();
                // Both the encounter attribute and a session id are needed; otherwise no
                // TaskSplitEvent is published, though the request can still succeed.
                if (originalTask.CustomAttributes.ContainsKey("field_encounterid") && sessionId != null)
                {
                    // The creator of the original becomes CreateOnBehalfOf, and its numeric Source
                    // is cast to DictationSource.
                    taskSplit.TaskParameters = new TaskParameters
                    {
                        Title = originalTask.Title,
                        TaskId = originalTask.Id,
                        CreateOnBehalfOf = originalTask.CreatedBy,
                        CreateOnBehalfOfName = originalTask.CreatedByName,
                        SubmittedBy = originalTask.SubmittedBy,
                        WorkTypeId = originalTask.WorkTypeId,
                        AutoGeneratedTitle = true,
                        AutoGeneratedEffortEstimate = true,
                        Source = (TalraLio.Core.DictationSource)originalTask.Source,
                        OpenLocally = true,
                        CreationDate = originalTask.Created,
                        WorkflowSetByUser = originalTask.WorkflowSetByUser,
                        CustomAttributes = new System.Collections.Generic.Dictionary<string, string>()
                    };

                    // Every custom attribute of the original, including field_encounterid, is
                    // copied into the new parameters.
                    taskSplit.TaskParameters.CustomAttributes.AddRange(originalTask.CustomAttributes);
                    // Cannot fail, because the enclosing condition checked sessionId for null.
                    taskSplit.ParentSessionId = (Guid)sessionId;

                    _eventAggregator.GetEvent<TaskSplitEvent>().Publish(taskSplit);
                }
            }
            catch (ApiException ex) when (ex.ErrorCode != TalraLio.Core.ErrorCode.TaskNotFound)
            {
                var headers = new Dictionary<string, string>
                {
                    {"Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    {"X-Application-Error-Code", ((int)ex.ErrorCode).ToString()}
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }

            if (sessionId == null)
            {
                // In case of any wrong configuration - just notify the user that splitting is not enabled and dont proceed
                return WebResourceResponse.Create(code: HttpStatusCode.InternalServerError, content: "Task split feature is turned off.");
            }

            // Telemetry gets the task type, the number of TaskInfos and the overlap, which is the
            // type's default when Overlap is null.
            _eventAggregator.GetEvent<TelemetryTaskSplitEvent>().Publish(new TelemetryTaskSplitEventArgs((TalraLio.NetCommon.TaskType)taskSplitInfo.TaskType, taskSplitInfo.TaskInfos.Length, taskSplitInfo.Overlap.GetValueOrDefault()));

            var location = request.Uri.GetLeftPart(UriPartial.Authority) + $"/tasks/sessions/{sessionId}";
            // The 201 body is an empty JSON object; the result is carried by the Location header.
            var emptyObject = GetBytes(new { });
            var locationHeaders = new Dictionary<string, string>
            {
                {"Location", location},
            };
            Webview2Settings.SetCoreWebView2Headers(locationHeaders);
            var stream = new MemoryStream(emptyObject);
            return WebResourceResponse.Create(HttpStatusCode.Created, stream);
        }
    }
}
