/*
 * Handles POST requests to a task's merge route: it takes the task id from the URL path, maps the
 * JSON merge description to the service model with AutoMapper and asks the task service to merge.
 * A true result publishes TaskMergedEvent, unless the body sets SkipMerge, and answers 204; a
 * false result answers 400. TaskNotFound becomes NotAvailable, and any other API error becomes 500
 * with the numeric code exposed in X-Application-Error-Code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Newtonsoft.Json;
using HttpMethod = TalraLio.Shared.WebBrowserControl.HttpMethod;
using AutoMapper;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.Interceptors
{
    using TalraLio.NetCommon;

    /// <summary>
    /// <para>
    /// Intercepts a task merge request, calls the API to merge the task and returns the result.
    /// </para>
    /// </summary>
    internal class PostTaskMergeHandler : RequestHandlerBase
    {
        private readonly ITaskService _taskService;
        private readonly IMapper _typeMapper;
        private readonly IEventAggregator _eventAggregator;

        public override HttpMethod[] Methods => new[] {HttpMethod.Post};

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // At least three segments are required so the id can be read from Segments[2]; for
            // "/task/{id}/merge" the segments are "/", "task/", "{id}/", "merge".
            if (webMethodMatch == HttpMethod.Post && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3)
            {
                return this;
            }
            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/task.*merge.*";

        public PostTaskMergeHandler(IUnityContainer container) :base(container.Resolve<ISession>(), container.Resolve<Client.API.Serialization.IJsonSerializer>())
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
        /// <para><c>204</c> – Successful</para>
        /// <para><c>400</c> – Merge unsuccessful</para>
        /// <para><c>404</c> – Task not found</para>
        /// <para><c>500</c> – Another exception occurred</para>
        /// </para>
        /// </para>
        /// <para>
        /// May return one of the following application specific error codes:
        /// <para><c>300</c> – Generic server error</para>
        /// </para>
        ///
        /// </remarks>
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Returns null, meaning no response, when the URI is too short to hold an id.
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            // TrimEnd strips the slash that Uri leaves on inner segments, turning "{id}/" into
            // "{id}"; anything that is not a GUID gets 400 with the offending text.
            var idString = request.Uri.Segments[2].TrimEnd('/');
            if (!Guid.TryParse(idString, out var taskId))
            {
                return BadRequest("Cannot convert from task ID '" + idString + "' to GUID.");
            }

            var data = request.Body;
            // Parsed with Newtonsoft's JsonConvert directly, unlike the create and split handlers,
            // which use the base class serializer.
            var taskMergeInfo = JsonConvert.DeserializeObject<TalraLio.Module.Tasks.Models.TaskMergeInfo>(data);
            var commonModelsTaskMergeInfo = _typeMapper.Map<TaskMergeInfo, TalraLio.Services.Common.Model.TaskMergeInfo>(taskMergeInfo);

            // Stays false only when Merge itself returns false, because both catch clauses return
            // before the result is checked.
            var merged = false;
            try
            {
                // The merge call runs on a thread-pool thread; exceptions other than ApiException
                // are not caught here.
                merged = await Task.Run(() => _taskService.Merge(taskId, commonModelsTaskMergeInfo));
            }
            catch (ApiException ex) when (ex.ErrorCode == TalraLio.Core.ErrorCode.TaskNotFound)
            {
                return NotAvailable();
            }
            catch (ApiException ex) when (ex.ErrorCode != TalraLio.Core.ErrorCode.TaskNotFound)
            {
                var headers = new Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    { "X-Application-Error-Code", ((int)ex.ErrorCode).ToString() },
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }

            if (merged)
            {
                // SkipMerge only suppresses the event; the response is still 204.
                if (!taskMergeInfo.SkipMerge)
                {
                    _eventAggregator.GetEvent<TaskMergedEvent>().Publish(new TaskMergedEventArgs { TaskId = taskId });
                }

                return NoContent();
            }

            // Merge returned false without throwing.
            return BadRequest("Task Merge failed.");
        }
    }
}
