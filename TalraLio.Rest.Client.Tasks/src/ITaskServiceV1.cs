using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using Microsoft.AspNetCore.JsonPatch;
using TalraLio.Rest.Client.Tasks.Models.Task.Requests;
using TalraLio.Rest.Client.Tasks.Models.Task.Responses;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Tasks: create, read, update, lock, transition, split, merge and copy. An eTag argument is the
    /// version of the task a change is based on, sent as If-Match.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface ITaskServiceV1 : IApiContract
    {
        [Post("/tasks/v1/tasks")]
        Task<IApiResponse<TaskResponse>> CreateTask([Body] TaskCreateRequest task, CancellationToken cancellationToken = default);

        [Get("/tasks/v1/tasks")]
        Task<IApiResponse<ICollection<TaskReferenceResponse>>> GetTasks(FilteredQueryParameters queryParameters,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        [Get("/tasks/v1/tasks/{id}")]
        Task<IApiResponse<TaskResponse>> GetTask(Guid id, CancellationToken cancellationToken = default);

        /// <summary>The task as it would show in the given locale.</summary>
        [Get("/tasks/v1/tasks/{id}/preview")]
        Task<IApiResponse<TaskResponse>> Preview(Guid id, [Query] string locale, CancellationToken cancellationToken = default);

        /// <summary>Patch a task; a workflow step option, when given, is taken at the same time.</summary>
        [Patch("/tasks/v1/tasks/{id}")]
        Task<IApiResponse> UpdateTask(Guid id, [Body] JsonPatchDocument<TaskUpdateRequest> patch,
            [Header("If-Match")] string eTag, [Query] Guid? workflowStepOptionId = null, CancellationToken cancellationToken = default);

        /// <summary>Whether the caller may use the given HTTP method on the task (the status tells).</summary>
        [Head("/tasks/v1/tasks/{id}/access")]
        Task<IApiResponse> VerifyTaskAccess(Guid id, [Query] string method, CancellationToken cancellationToken = default);

        [Post("/tasks/v1/tasks/{id}/lock")]
        Task<IApiResponse<TaskResponse>> Lock(Guid id, CancellationToken cancellationToken = default);

        [Delete("/tasks/v1/tasks/{id}/lock")]
        Task<IApiResponse<TaskResponse>> Unlock(Guid id, CancellationToken cancellationToken = default);

        /// <summary>Move the task on by taking a workflow step option.</summary>
        [Post("/tasks/v1/tasks/{id}/options/{optionId}")]
        Task<IApiResponse<TaskResponse>> TransitionStep(Guid id, Guid optionId, [Header("If-Match")] string taskEtag,
            CancellationToken cancellationToken = default);

        [Post("/tasks/v1/tasks/{id}/split")]
        Task<IApiResponse<TaskSplitResponse>> Split(Guid id, [Header("If-Match")] string eTag, [Body] TaskSplitRequest taskSplit,
            CancellationToken cancellationToken = default);

        [Delete("/tasks/v1/tasks/{id}/split")]
        Task<IApiResponse> CancelSplit(Guid id, [Header("If-Match")] string eTag, CancellationToken cancellationToken = default);

        [Post("/tasks/v1/tasks/{id}/copy")]
        Task<IApiResponse> CopyToDestination(Guid id, [Body] TaskCopyToDestinationRequest copyToDestinationRequest,
            CancellationToken cancellationToken = default);

        [Post("/tasks/v1/tasks/{id}/merge")]
        Task<IApiResponse<TaskResponse>> Merge(Guid id, [Body] TaskMergeRequest taskMergeRequest, [Header("If-Match")] string eTag,
            CancellationToken cancellationToken = default);
    }
}
