using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Org.Models;
using TalraLio.Rest.Client.Org.Queries;
using JetBrains.Annotations;
using Microsoft.AspNetCore.JsonPatch;
using Refit;

namespace TalraLio.Rest.Client.Org
{
    /// <summary>
    /// Users of the organisation service.
    /// </summary>
    [PublicAPI]
    public interface IUserServiceV1 : IApiContract
    {
        /// <summary>Create a user.</summary>
        [Post("/org/v1/users")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<UserResponse>> CreateUser([Body] UserCreateRequest body, CancellationToken cancellationToken = default);

        /// <summary>Search users, one page at a time; the names come back in the given language.</summary>
        [Get("/org/v1/users")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<ICollection<UserResponse>>> GetUsers(PagedUserQueryParameter queryParams,
            [Header("Accept-Language")] string acceptLanguage, CancellationToken cancellationToken = default);

        /// <summary>Change a user with a JSON patch.</summary>
        [Patch("/org/v1/users/{userId}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse> UpdateUser(Guid userId, [Body] JsonPatchDocument<UserUpdateRequest> body,
            CancellationToken cancellationToken = default);

        /// <summary>Get one user.</summary>
        [Get("/org/v1/users/{userId}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<UserResponse>> GetUser(Guid userId, CancellationToken cancellationToken = default);

        /// <summary>Search users the legacy way (ids, roles, search term, page).</summary>
        [Post("/org/v1/users/legacy/search")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<UserLegacySearchResponse[]>> GetUsersLegacy([Body] UserLegacySearchQuery query,
            CancellationToken cancellationToken = default);

        /// <summary>Delete a user.</summary>
        [Delete("/org/v1/users/{userId}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse> DeleteUser(Guid userId, CancellationToken cancellationToken = default);

        /// <summary>The users who work for the given user (its relationships), one page at a time.</summary>
        [Get("/org/v1/users/{userId}/workers")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<ICollection<UserResponse>>> GetUsersWhoWorkFor(Guid userId, PagedUserQueryParameter queryParams,
            [Header("Accept-Language")] string acceptLanguage, CancellationToken cancellationToken = default);

        /// <summary>Create a service user for a client application.</summary>
        [Post("/org/v1/users/service")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<ServiceUserResponse>> CreateServiceUser([Body] ServiceUserCreateRequest body,
            CancellationToken cancellationToken = default);

        /// <summary>The groups a user belongs to.</summary>
        [Get("/org/v1/users/{userId}/groups")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<ICollection<GroupResponse>>> GetUserGroups(Guid userId, CancellationToken cancellationToken = default);

        /// <summary>One of a user's speaker profiles.</summary>
        [Get("/org/v1/users/{userId}/speaker-profiles/{speakerProfileId}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<SpeakerProfileResponse>> GetSpeakerProfile(Guid userId, Guid speakerProfileId,
            CancellationToken cancellationToken = default);
    }
}
