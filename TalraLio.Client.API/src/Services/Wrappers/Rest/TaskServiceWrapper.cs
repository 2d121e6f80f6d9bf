/*
 * Adapts a REST task client to the application's Task model. Most public methods turn their inputs
 * into a request, either through an injected mapper or by building a patch or request inline. They
 * send it through ProcessRequest, which blocks on the async call and turns any thrown exception
 * into an ApiException. AssertFailure then throws on non-success responses, and the body is mapped
 * back to a Task with the response ETag attached. ETags carry concurrency state: callers pass the
 * last one into updates, splits and merges and get the new one back on the Task or through a ref
 * parameter. The client itself is created on first use, not in the constructor.
 */
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Wrappers.Rest.Mapping;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Services.Common.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.JsonPatch;
using Refit;
using Task=TalraLio.Client.API.Data.Model.Task;
using System.Net;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using TalraLio.Rest.Client.Tasks.Models.Task.Requests;
using TalraLio.Rest.Client.Tasks.Models.Task.Responses;
using System.Globalization;
using TalraLio.Client.Logging;
using TaskState = TalraLio.Rest.Client.Tasks.Models.Task.Enums.TaskState;

namespace TalraLio.Client.API.Services.Wrappers.Rest
{
    public class TaskServiceWrapper : IRestTaskServiceWrapper
    {
        /// <summary>
        /// Lazy defers the factory's Create until the first Value access, and its default
        /// thread-safe mode ensures concurrent first calls still share one client instance.
        /// </summary>
        private readonly Lazy<ITaskServiceV1> _apiTaskService;
        private readonly ILogger _logger;
        private readonly IMapper<TaskResponse, Task> _responseMapper;
        private readonly IMapper<TaskCreationParams, TaskCreateRequest> _createRequestMapper;
        private readonly IMapper<Task, JsonPatchDocument<TaskUpdateRequest>> _updateRequestMapper;
        private readonly IMapper<TaskSplitInfo, TaskSplitRequest> _splitRequestMapper;

        public TaskServiceWrapper(IApiClientFactory<ITaskServiceV1> apiTaskServiceFactory,
                                  ILogger logger,
                                  IMapper<TaskResponse, Task> responseMapper,
                                  IMapper<TaskCreationParams, TaskCreateRequest> createRequestMapper,
                                  IMapper<Task, JsonPatchDocument<TaskUpdateRequest>> updateRequestMapper,
                                  IMapper<TaskSplitInfo, TaskSplitRequest> splitRequestMapper)
        {
            _apiTaskService = new Lazy<ITaskServiceV1>(apiTaskServiceFactory.Create);
            _logger = logger.ForContext<TaskServiceWrapper>();
            _responseMapper = responseMapper ?? throw new ArgumentNullException(nameof(responseMapper));
            _createRequestMapper =
                createRequestMapper ?? throw new ArgumentNullException(nameof(createRequestMapper));
            _updateRequestMapper =
                updateRequestMapper ?? throw new ArgumentNullException(nameof(updateRequestMapper));
            _splitRequestMapper =
                splitRequestMapper ?? throw new ArgumentNullException(nameof(splitRequestMapper));
        }

        public Task Create(TaskCreationParams parameters)
        {
            var request = _createRequestMapper.Map(parameters);
            // ProcessRequest only wraps exceptions thrown while sending; an HTTP error status
            // comes back as a response object, which AssertFailure then checks.
            using var apiResponse = ProcessRequest(() => _apiTaskService.Value.CreateTask(request));
            AssertFailure(apiResponse);
            var task = _responseMapper.Map(apiResponse.Content);
            // The ETag is set after mapping because the mapper only sees the body; callers need
            // this value to send later updates against the same version.
            task.ETag = apiResponse.GetETag();
            return task;
        }

        public Task Lock(Guid taskId)
        {
            using var apiResponse = ProcessRequest(() => _apiTaskService.Value.Lock(taskId));
            AssertFailure(apiResponse);
            var task = _responseMapper.Map(apiResponse.Content);
            task.ETag = apiResponse.GetETag();
            return task;
        }

        public Task Unlock(Guid taskId)
        {
            using var apiResponse = ProcessRequest(() => _apiTaskService.Value.Unlock(taskId));
            AssertFailure(apiResponse);
            var task = _responseMapper.Map(apiResponse.Content);
            task.ETag = apiResponse.GetETag();
            return task;
        }

        public Task GetById(Guid taskId)
        {
            using var apiResponse = ProcessRequest(() => _apiTaskService.Value.GetTask(taskId));
            // This check must come before AssertFailure, which would throw for a 404 because it is
            // not a success status; a missing task yields null instead of an exception.
            if (apiResponse.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
            AssertFailure(apiResponse);
            var task = _responseMapper.Map(apiResponse.Content);
            task.ETag = apiResponse.GetETag();
            return task;
        }

        public Task Preview(Guid taskId, int locale)
        {
            // The integer locale is an LCID turned into a culture name, e.g. 1033 becomes "en-US";
            // zero or negative falls back to the current UI culture.
            using var apiResponse = ProcessRequest(() =>
                                                       _apiTaskService.Value.Preview(taskId,
                                                                                     GetLocaleFromLcid(locale)));
            if (apiResponse.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
            AssertFailure(apiResponse);
            var task = _responseMapper.Map(apiResponse.Content);
            task.ETag = apiResponse.GetETag();
            return task;
        }

        public Task TransitionStep(Guid taskGuid,
                                   Guid workflowGuid,
                                   Guid stepGuid,
                                   Guid optionId,
                                   string eTag)
        {
            // Only the task id, option id and ETag are sent; a 404 is returned as null like in
            // GetById.
            using var apiResponse = ProcessRequest(() =>
                                                       _apiTaskService.Value.TransitionStep(taskGuid,
                                                                                            optionId,
                                                                                            eTag));
            if (apiResponse.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
            AssertFailure(apiResponse);
            var task = _responseMapper.Map(apiResponse.Content);
            task.ETag = apiResponse.GetETag();
            return task;
        }

        public void Update(Task task)
        {
            var updateRequest = _updateRequestMapper.Map(task);
            // The task state is passed as an extra argument only when
            // TaskUpdateRequestMapper.IsStepOption accepts it, otherwise null is sent.
            using var apiResponse = ProcessRequest(() =>
                                                       _apiTaskService.Value.UpdateTask(task.Id,
                                                                                        updateRequest,
                                                                                        task.ETag,
                                                                                        TaskUpdateRequestMapper
                                                                                           .IsStepOption(task.State)
                                                                                           ? task.State
                                                                                           : null));
            // A 304 is not in the 2xx success range, so without this early return AssertFailure
            // would throw for it. Note that task.ETag is not refreshed after an update.
            if (apiResponse.StatusCode == HttpStatusCode.NotModified)
            {
                return;
            }
            AssertFailure(apiResponse);
        }

        public ICollection<TaskReferenceResponse> GetTasks(FilteredTaskQueryParameters filteredQueryParameters,
                                                           out int? totalCount,
                                                           int locale)
        {
            using var apiResponse =
                ProcessRequest(() => _apiTaskService.Value.GetTasks(filteredQueryParameters,
                                                                    GetLocaleFromLcid(locale)));
            AssertFailure(apiResponse);

            // Contains is checked first because GetValues throws when the header is missing. Only
            // the first value is parsed: "42" gives 42, while a missing header or "abc" gives
            // null.
            totalCount = apiResponse.Headers.Contains("X-Total-Count") &&
                         int.TryParse(apiResponse.Headers.GetValues("X-Total-Count").FirstOrDefault(), out var count)
                             ? count
                             : null;
            return apiResponse.Content;
        }

        public string Recall(TaskRecallRequest recallRequest)
        {
            var taskId = recallRequest.TaskId;
            var taskETag = recallRequest.ETag;

            // Define the patch document to update the task state and return location
            var updateRequest = new JsonPatchDocument<TaskUpdateRequest>();
            updateRequest.Replace(t => t.State, TaskState.TO_VOICE);
            updateRequest.Replace(t => t.VoiceFile.Position, recallRequest.GetRecordingTimeSpan());

            // Update the task
            using var apiResponse = ProcessRequest(() => _apiTaskService.Value.UpdateTask(taskId, updateRequest, taskETag));
            // The ETag is read before any status check so it is returned for both a 304 and a
            // successful response.
            var result = apiResponse.GetETag();

            if(apiResponse.StatusCode == HttpStatusCode.NotModified)
            {
                return result;
            }
            AssertFailure(apiResponse);
            return result;
        }

        public Guid Split(Guid taskId, TaskSplitInfo splitInfo, ref string eTag)
        {
            // A ref parameter cannot be captured by a lambda in C#, so the incoming ETag is copied
            // to a local first.
            var previousETag = eTag;
            _logger.Debug(@"Splitting task {TaskId} with eTag {ETag} into {NumberOfParts} parts",
                          taskId,
                          previousETag,
                          splitInfo.TaskInfos?.Length ?? 0);

            var request = _splitRequestMapper.Map(splitInfo);
            using var response = ProcessRequest(() => _apiTaskService.Value.Split(taskId, previousETag, request));
            AssertFailure(response);
            // The response body carries only an operation id, which is returned to the caller
            // rather than any resulting task ids.
            var taskSplitOperationId = response.Content.OperationId;
            var responseETag = response.GetETag();
            _logger.Debug(@"Split task initiated. OperationId: {OperationId}, Response ETag: {ResponseETag}",
                          taskSplitOperationId,
                          responseETag);
            // The caller's ETag is replaced only after AssertFailure passes, so on failure it
            // keeps the value it was called with.
            eTag = responseETag;
            return taskSplitOperationId;
        }

        public bool CancelSplit(Guid taskId, string eTag)
        {
            _logger.Debug(@"Cancelling split for task {TaskId} with eTag {ETag}",
                          taskId,
                          eTag);

            using var apiResponse = ProcessRequest(() => _apiTaskService.Value.CancelSplit(taskId, eTag));
            AssertFailure(apiResponse);
            // Failures surface as exceptions from ProcessRequest or AssertFailure, so this method
            // never returns false.
            return true;
        }

        public void CopyTask(List<Guid> taskIds, Guid destinationFolderId)
        {
            // One request object holding the destination folder is reused for every task id.
            var request = new TaskCopyToDestinationRequest() { FolderId = destinationFolderId };
            // Failures are collected instead of stopping the loop, so every id is attempted. An
            // empty list sends nothing and throws nothing, and exceptions that are not
            // ApiException still escape immediately.
            var exceptions = new List<ApiException>();
            foreach (var taskId in taskIds)
            {
                try
                {
                    _logger.Debug(@"Copying task {TaskId} to Folder {destinationFolder}",
                        taskId,
                        destinationFolderId);
                    using var response =
                        ProcessRequest(() => _apiTaskService.Value.CopyToDestination(taskId, request));
                    AssertFailure(response);
                }
                catch (ApiException e)
                {
                    exceptions.Add(e);
                }
            }
            if (exceptions.Any())
            {
                throw new AggregateException("One or more task copy operations failed.", exceptions);
            }
        }

        public bool Merge(Guid taskId, TaskMergeInfo taskMergeInfo, ref string eTag)
        {
            var previousETag = eTag;
            _logger.Debug(@"Merging task {taskId} to {targetTaskIds}",
                          taskId,
                          string.Join(", ", taskMergeInfo.TargetTasks.Select(x => x.TaskId)));

            // With SkipMerge, no merge is sent; the task is only patched with MergeActioned set to
            // true against the caller's ETag.
            if (taskMergeInfo.SkipMerge)
            {
                var updateRequest = new JsonPatchDocument<TaskUpdateRequest>();
                updateRequest.Replace(t => t.MergeActioned, true);
                using var apiResponse = ProcessRequest(() => _apiTaskService.Value.UpdateTask(taskId, updateRequest, previousETag));
                // Unlike Split, the ref ETag is overwritten before AssertFailure, so after a
                // failed request the caller holds whatever ETag the failed response returned.
                eTag = apiResponse.GetETag();
                AssertFailure(apiResponse);
            }
            else
            {
                // The request carries only the target task ids and attachment ids; the source task
                // id and ETag travel as separate call arguments.
                var request = new TaskMergeRequest
                {
                    TargetTaskIds = taskMergeInfo.TargetTasks.Select(tt => tt.TaskId),
                    AttachmentIds = taskMergeInfo.AttachmentIds
                };
                using var response = ProcessRequest(() => _apiTaskService.Value.Merge(taskId, request, previousETag));
                eTag = response.GetETag();
                AssertFailure(response);
            }

            // Failures throw before reaching this line, so true is the only return value.
            return true;
        }

        /// <summary>
        /// Archived lookup reuses GetById and does not use the locale, so a missing task also
        /// yields null here.
        /// </summary>
        public Task GetArchived(Guid taskId, int? locale) => GetById(taskId);
        
        /// <summary>
        /// Blocking on Result makes every public method synchronous. A faulted task is rethrown as
        /// an AggregateException, so the message copied into the new ApiException is the
        /// aggregate's message; the original exception appears only in the log, not as an inner
        /// exception.
        /// </summary>
        private T ProcessRequest<T>(Func<System.Threading.Tasks.Task<T>> request)
        {
            try
            {
                return request().Result;
            }
            catch (Exception e)
            {
                _logger.Error(e, "Task api request failed");
                throw new ApiException($"Task api request failed, error: {e.Message}");
            }
        }

        /// <summary>
        /// This check applies to every call except 404s on lookups and 304s on updates, which
        /// callers handle before reaching it.
        /// </summary>
        private void AssertFailure(IApiResponse response)
        {
            if (!response.IsSuccessful)
            {
                // The log records the status, reason phrase and the error converted to problem
                // details; the problem details are null when the response has no Error.
                _logger.Error(response.Error, @"Task api request failed, Status: {HttpStatusCode}, Reason: {Reason}, ProblemDetails: {@ProblemDetail}",
                              response.StatusCode,
                              response.ReasonPhrase,
                              response.Error?.ToProblemDetails());

                // The response error is converted to the thrown exception when present; otherwise
                // a generic ApiException with ErrorCode.Other carries the status and reason.
                throw response.Error?.ToApiException() ?? new ApiException(TalraLio.Core.ErrorCode.Other, $"Task api request failed, Status: {response.StatusCode}, Reason: {response.ReasonPhrase}");
            }
        }

        private static string GetLocaleFromLcid(int locale)
        {
            try
            {
                // LCIDs of zero or below are rejected before the CultureInfo constructor, which
                // would throw ArgumentOutOfRangeException for negative values.
                if (locale <= 0)
                {
                    return CultureInfo.CurrentUICulture.Name;
                }

                var cultureInfo = new CultureInfo(locale);
                return cultureInfo.Name;
            }
            catch(CultureNotFoundException)
            {
                return CultureInfo.CurrentUICulture.Name;
            }
        }
    }
}
