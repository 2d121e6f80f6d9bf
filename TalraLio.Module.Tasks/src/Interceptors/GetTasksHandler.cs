/*
 * Serves the task list for GET requests to the local tasks address in the embedded web view.
 * Handle turns the query string into filter parameters and asks the task service wrapper for
 * matching tasks and a total count. Each backend task is mapped to the UI model through Map and
 * MapState, and the list is returned as an OK stream. The count, or an API error code, goes back
 * as headers set on the shared WebView2 settings before the response is returned. An inactive
 * session or failed authentication gets the base class's not-available response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Wrappers;
using TalraLio.Client.Audio;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Module.Tasks.Search.Rest;
using TalraLio.Module.Tasks.Properties;
using TalraLio.Rest.Client.Tasks.Models.Task;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using TalraLio.Rest.Client.Tasks.Models.Task.Responses;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Task = System.Threading.Tasks.Task;
using Status = TalraLio.Client.API.Model.Status;
using Workflow = TalraLio.Client.API.Model.Workflow;
using User = TalraLio.Module.Tasks.Models.User;
using TaskState = TalraLio.Rest.Client.Tasks.Models.Task.Enums.TaskState;
using TalraLio.NetCommon;
using TalraLio.Core;
using TalraLio.Client.API.Telemetry;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetTasksHandler : RequestHandlerBase
    {
        private readonly ISearchPredicateBuilder<FilteredTaskQueryParameters> _searchPredicateBuilder;
        private readonly IRestTaskServiceWrapper _taskServiceWrapper;
        
        public override string UriMatch { get; set; } = @"https?://local.talralio.com/tasks.*";

        public GetTasksHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            // The predicate builder comes from the container passed in, but the service wrapper is
            // resolved from the global UnityConfiguration.Container. A null from either stops
            // construction with a NullReferenceException.
            _searchPredicateBuilder = container.Resolve<ISearchPredicateBuilder<FilteredTaskQueryParameters>>() ?? throw new NullReferenceException("Could not resolve TasksSearchPredicateBuilder.");
            _taskServiceWrapper = UnityConfiguration.Container.Resolve<IRestTaskServiceWrapper>() ?? throw new NullReferenceException("Could not resolve IRestTaskServiceWrapper.");
        }

        public override HttpMethod[] Methods
        {
            get { return new[] { HttpMethod.Get }; }
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // Uri.Segments counts the root slash, so /tasks has two segments and matches, while
            // /tasks/123 has three and is left to other handlers. The query string is not part of
            // Segments, so /tasks?page=2 still matches.
            return webMethodMatch == HttpMethod.Get && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length < 3 ? this : null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            if (Session.SessionInfo.State != State.Active)
                return NotAvailable();
            try
            {
                var parameters = _searchPredicateBuilder.Build(request.ParseQueryString());
                int? recordCount = null;
                // GetTasks fills recordCount through its out parameter. Select is deferred, so Map
                // runs only when the sequence is enumerated, and a state that makes MapState throw
                // surfaces then as a NotSupportedException, not an ApiException.
                var tasks = _taskServiceWrapper.GetTasks(parameters, out recordCount, GetLocale(request).LCID).Select(Map);
                // The count header is sent only when the service reports a count. Listing it in
                // Access-Control-Expose-Headers lets page script read it.
                if (recordCount.HasValue)
                {
                    var headers = new Dictionary<string, string>
                    {
                        { "Access-Control-Expose-Headers", String.Join(", ", "X-Total-Count") },
                        { "X-Total-Count", recordCount.ToString() }
                    };
                    this.Webview2Settings.SetCoreWebView2Headers(headers);
                }
                return CreateOkStream(tasks);
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.AuthenticationFailure)
            {
                // This filtered clause is tried first, so authentication failures get the same
                // result as an inactive session.
                return NotAvailable();
            }
            catch (ApiException ex)
            {
                // Any other API failure returns 500 with the numeric ErrorCode in
                // X-Application-Error-Code, exposed to script like the count header.
                var headers = new Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", String.Join(", ", "X-Application-Error-Code") },
                    { "X-Application-Error-Code", ((int) ex.ErrorCode).ToString() }
                };
                this.Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Lock, Priority, Author and Workflow are read without null checks, so each must be
        /// present; Profiling, Completed, RequiredBy and SubmittedBy may be null. CompletedByName
        /// reuses the lock holder's name and is set only once Completed has a value.
        /// </summary>
        private Models.Task Map(TaskReferenceResponse backendTaskModel)
        {
            var uiState = MapState(backendTaskModel.State, backendTaskModel.Lock.Locked);
            // Length is in tenths of a second: 2,500 ms gives 25, and a missing or zero-length
            // voice file gives 0. Colour packs red, green, blue and a zero byte with BitConverter,
            // so on a little-endian machine pure red (255, 0, 0) becomes 255.
            return new Models.Task
            {
                ClientName = backendTaskModel.Profiling?.ClientName,
                Completed = backendTaskModel.Completed?.LocalDateTime,
                CompletedByName = backendTaskModel.Completed != null ? backendTaskModel.Lock.LockedBy?.Name : null,
                HasAttachment = backendTaskModel.HasAttachments,
                Id = backendTaskModel.Id,
                LockedByName = backendTaskModel.Lock.LockedBy?.Name,
                Length = backendTaskModel.VoiceFile != null &&  backendTaskModel.VoiceFile.Length.TotalMilliseconds > 0 ? (int)(backendTaskModel.VoiceFile.Length.TotalMilliseconds / 100) : 0,
                MatterName = backendTaskModel.Profiling?.MatterName,
                Priority = new Priority
                {
                    DisplayName = backendTaskModel.Priority.Name,
                    Colour = BitConverter.ToInt32(new byte[] {
                        (byte)backendTaskModel.Priority.TextColour.Red,
                        (byte)backendTaskModel.Priority.TextColour.Green,
                        (byte)backendTaskModel.Priority.TextColour.Blue, 0x00 }, 0)
                },
                RequestedByUser = new User { DisplayName = backendTaskModel.Author.Name},
                RequiredBy = backendTaskModel.RequiredBy?.LocalDateTime,
                Sent = backendTaskModel.Sent,
                Status = new Status { DisplayName = uiState.Item1, Id = uiState.Item2 },
                SubmittedByUser = new User { DisplayName = backendTaskModel.SubmittedBy?.Name},
                TaskIdentifier = backendTaskModel.RefId,
                TaskType = (int) backendTaskModel.Type,
                Title = backendTaskModel.Title,
                Workflow = new Workflow {Name = backendTaskModel.Workflow.Name}
            };

        }
        /// <summary>
        /// Returns localized display text plus the status Guid. Active splits on the lock flag:
        /// locked is in progress, unlocked is pending. Approving is shown as completed.
        /// </summary>
        private (string, Guid) MapState(TaskState backendState, bool isLocked)
        {
            switch (backendState)
            {
                case TaskState.Draft: return (Resources.StateDraft, PelriRo.DictationState.Draft);
                case TaskState.Active: 
                    return isLocked ? (Resources.StateInProgress, PelriRo.DictationState.InProgress):(Resources.StatePending, PelriRo.DictationState.Pending);
                case TaskState.Approving: return (Resources.StateCompleted, PelriRo.DictationState.Complete);
                case TaskState.AwaitingSplitting: return (Resources.StateAwaitingSplit, PelriRo.DictationState.AwaitingSplit);
                case TaskState.Archived: return (Resources.StateArchived, PelriRo.DictationState.Archived);
                // Deleted and unrecognised states throw NotSupportedException, which neither
                // ApiException clause in Handle catches.
                case TaskState.Deleted: throw new NotSupportedException("Unexpected task state 'Deleted' encountered."); 
                case TaskState.FailedSplit: return (Resources.StateFailedSplit, PelriRo.DictationState.FailedSplit);
                case TaskState.Merged: return (Resources.StateMerged, PelriRo.DictationState.Merged);
                case TaskState.Split: return (Resources.StateSplit, PelriRo.DictationState.Split);
                default: throw new NotSupportedException($"The task state '{backendState}' was not recognised.");
            }
        }
    }
}
